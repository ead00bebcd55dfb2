/// <summary>
/// Holds the string keys for the game's views, one constant per view. Panels assign their own key
/// to PanelName in their constructors, as StartPanel, TeamPanel and ThanksPanel do. Callers pass
/// the same key to AppMain.Inst.ViewMgr.GetView or CheckViewCreated to reach that view. Each value
/// equals its constant's name, so a key reads like the class it stands for, though GetView still
/// needs the matching type argument. Adding a view means adding a constant here and having its
/// panel set PanelName to it.
/// </summary>
public class ViewName
{
	// ViewName Begin, 请不要去掉注释
	/// <summary>StartPanel</summary>
	public const string StartPanel  = "StartPanel";
	
	/// <summary> 捕鱼界面窗口信息</summary>
	public const string BuyuPanel  = "BuyuPanel";
	
	/// <summary> 晕鱼窗口</summary>
	public const string YunyuPanel  = "YunyuPanel";
	
	/// <summary> 进度条面板</summary>
	public const string LoadingPanel  = "LoadingPanel";
		
	/// <summary>SeanSelectPanel</summary>
	public const string SeanSelectPanel  = "SeanSelectPanel";

	/// <summary>MenuPanel</summary>
	public const string MenuPanel  = "MenuPanel";
	
	/// <summary>BackPanel</summary>
	public const string BackPanel  = "BackPanel";
	
	/// <summary>mainscene</summary>
	public const string MainScene  = "MainScene";

	/// <summary>渔饵场</summary>
	public const string BaitShopPanel  = "BaitShopPanel";
	
	/// <summary>渔饵场提示</summary>
	public const string BaitTips  = "BaitTips";

	/// <summary>钓鱼结算</summary>
	public const string JiesuanPanel  = "JiesuanPanel";
	
	/// <summary>任务分享</summary>
	public const string QuestPanel  = "QuestPanel";
	
	/// <summary>创建角色</summary>
	public const string CreateRole  = "CreateRole";
	
	/// <summary>设置界面</summary>
	public const string Setting  = "Setting";
	
	/// <summary>换涂装</summary>
	public const string ShipSkinPanel  = "ShipSkinPanel";
	
	/// <summary>选图</summary>
	public const string MapPanel  = "MapPanel";
	
	public const string HomePanel  = "HomePanel";
	
	/// <summary>成就面板</summary>
	public const string AchievePanel  = "AchievePanel";
	
	/// <summary>掉落道具</summary>
	public const string DropItemPanel  = "DropItemPanel";
	
	/// <summary>捕鱼继续面板</summary>
	public const string BuyuResumePanel  = "BuyuResumePanel";
	
	/// <summary>延迟panel</summary>
	public const string DealyPanel  = "DealyPanel";
	
	/// <summary>再来一局</summary>
	public const string ReStartPanel  = "ReStartPanel";
	
	/// <summary>大屏幕点击页面</summary>
	public const string SelectPanel  = "SelectPanel";
	
	/// <summary>主界面设置</summary>
	public const string MainSettingPanel  = "MainSettingPanel";
	
	/// <summary>新手引导最底层的黑条</summary>
	public const string GuidePanel = "GuidePanel";
	
	/// <summary>新手引导最顶层的文字</summary>
	public const string GuideTextPanel = "GuideTextPanel";

	/// <summary>分享界面</summary>
	public const string Share = "Share";

    public const string TeamPanel = "TeamPanel";

    public const string ThanksPanel = "ThanksPanel";
}
