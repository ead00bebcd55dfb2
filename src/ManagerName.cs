namespace Game
{
	/// <summary>
	/// 管理器名称.
	/// </summary>
	public class ManagerName
	{
		/// <summary>
		/// 资源.
		/// </summary>
		public const string Resource="ResourceManager";
		/// <summary>
		/// 声音.
		/// </summary>
		public const string Sound="SoundManager";
		/// <summary>
		/// 网络.
		/// </summary>
		public const string NetWork="NetWorkManager";
		/// <summary>
		/// 面板.
		/// </summary>
		public const string Panel="PanelManager";
		/// <summary>
		/// 定时器.
		/// </summary>
		public const string Timer="TimerManager";
		/// <summary>
		/// 游戏.
		/// </summary>
		public const string Game="GameManager";
		/// <summary>
		/// 线程.
		/// </summary>
		public const string Thread="Thread";
		/// <summary>
		/// 模型.
		/// </summary>
		public const string Model="ModelManager";
		/// <summary>
		/// 层.
		/// </summary>
		public const string View="ViewManager";
		/// <summary>
		/// 存储.
		/// </summary>
		public const string Save="SaveManager";

		/// <summary>
		/// These are const strings, so their values are compiled into every caller.
		/// </summary>
		public const string Config="ConfigManager";

		/// <summary>
		/// The pool.
		/// </summary>
		public const string Pool="ObjectPoolManager";

		/// <summary>
		/// Changing a value here takes effect for other assemblies only after they are rebuilt
		/// against it.
		/// </summary>
		public const string Share="Share";
	}
}
