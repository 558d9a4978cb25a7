namespace CommonUnityTypes
{
	/// <summary>
	/// What is saved of a level. A level never played reads as 0, LS_Incomplete.
	/// </summary>
	public class LevelMetaData
	{
		public enum LevelState
		{
			LS_Incomplete,
			LS_Complete
		}
	}
}
