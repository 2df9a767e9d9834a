namespace renvofen.micaps3
{
	/// <summary>
	/// 图层打开的剖面窗口
	/// </summary>
	public static class numSectionTestFormat
	{
		public static NumSection_Old.profileDisplay pdis;//空间剖面
		public static NumSection_Old.timeprofile tdis;//时间剖面
	}
}
