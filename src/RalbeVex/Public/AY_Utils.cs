namespace RalbeVex.Public {
	public static class AY_Utils {
		/// <summary>
		/// The store the build targets, from appcfg's target_type; 3 is Amazon.
		/// </summary>
		public static int GetTargetType() {
			return AY_Data.GetInt("appcfg", "target_type", 0);
		}
	}
}
