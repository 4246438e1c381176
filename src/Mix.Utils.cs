namespace Mix.Utils
{
	/// <summary>
	/// Only here so the namespace exists: LetterTitle and MissionsScreen import it but use none of
	/// its members.
	/// </summary>
	internal static class UtilsNamespace
	{
	}
}
