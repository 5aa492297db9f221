using UnityEngine;
using WFrame;

/// <summary>
/// 游戏页面管理器基类
/// </summary>
public abstract class testBasePage : MonoBehaviour {
	#region Funs

	// 初始化
	protected abstract void Init ();

	#endregion
}
