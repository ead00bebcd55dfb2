using UnityEngine;

namespace Game
{
	/// <summary>
	/// 游戏管理器
	/// </summary>
	public class GameManager : MonoBehaviour
	{

		public GameManager ():base()
		{

		}



		#region 初始化


		// Use this for initialization
		void Awake ()
		{
			// Init has an empty body, so Awake does no work for this component.
			Init ();
		}

		#endregion


		#region 初始化

		/// <summary>
		/// 初始化游戏管理器
		/// </summary>
		private void Init ()
		{

		}

		#endregion
	}
}
