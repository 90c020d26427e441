namespace App.Editor2
{
	/// <summary>
	/// The outcome of opening, saving or closing a project: 0 done, 1 failed, 2 cancelled.
	/// </summary>
	public enum CheckState2
	{
		Success = 0,
		Failed = 1,
		Cancel = 2
	}
}
