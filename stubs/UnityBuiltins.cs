// Stand-in for UnityScript's built-in functions, with only what the game's scripts call.
namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static float parseFloat (int value)
		{
			return value;
		}
		
		// Truncates toward zero.
		public static int parseInt (float value)
		{
			return (int) value;
		}
	}
}
