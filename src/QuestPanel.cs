/*
 * A dialog for the player's current quest. When shown, it fills the description, a progress line
 * and a reward list from GlobalData.Player.CurQuest, and sets controller c1 to the pending or
 * achieved page. Ship quests show an animated ship model in shipRoot instead of the fish head. The
 * reward button finishes the quest through QuestMgr and closes the panel; the close button and the
 * mask also close it through Dispose. With no current quest, the panel destroys itself when shown.
 */
using UnityEngine;
using FairyGUI;
using Spine.Unity;
using DG.Tweening;

namespace Game
{
	public class QuestPanel : BasePanel
	{
		GLoader fishLoader;
		GTextField descText;
		GTextField conText;
		GList itemList;
		GButton closeBtn;
		Controller statusCon;
		GButton rewardBtn;
		GLoader fishNameLoader;
		GGraph shipRoot;

		ShipRoleModel shipRoleModel;

		private SkeletonAnimation RoleAnim;
		private SkeletonAnimation ShipAnim;

		public QuestPanel()
		{
			PanelName = typeof(QuestPanel).Name;
			pkgName = "Quest";
			objName = "QuestPanel";
			CreateUI();
		}

		protected override void OnInit()
		{
			base.OnInit();
			contentPane.MakeFullScreen();
			fishLoader = contentPane.GetChild("fishLoader").asLoader;
			fishNameLoader = contentPane.GetChild("fishNameLoader").asLoader;
			descText = contentPane.GetChild("questDesc").asTextField;
			conText = contentPane.GetChild("questCon").asTextField;
			itemList = contentPane.GetChild("itemList").asList;
			itemList.itemRenderer = renderItemList;
			closeBtn = contentPane.GetChild("n30").asButton;
			closeBtn.onClick.Add(Dispose);
			UIUtils.AddMask(contentPane, Dispose);
			statusCon = contentPane.GetController("c1");
			rewardBtn = contentPane.GetChild("n32").asButton;
			rewardBtn.onClick.Add(clickRewardBtn);
			shipRoot = contentPane.GetChild("shipRoot").asGraph;
		}

		protected override void setItemExtension()
		{
			base.setItemExtension();
			// Binds quest_item to QuestItem so that renderItemList can cast each list entry to
			// QuestItem.
			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "quest_item"), typeof(QuestItem));
		}

		protected override void DoShowAnimation()
		{
			UIUtils.ShowDialogAnim(contentPane);
			base.DoShowAnimation();
		}

		protected override void DoHideAnimation()
		{
			UIUtils.HideDialogAnim(contentPane, null);
			base.DoHideAnimation();
		}

		protected override void OnShown()
		{
			base.OnShown();
			showQuest();
		}

		/// <summary>
		/// Row index maps to the same index in the quest template's itemAward array, whose length
		/// showQuest uses for numItems.
		/// </summary>
		void renderItemList(int index, GObject obj)
		{
			QuestItem item = (QuestItem)obj;
			item.SetData(GlobalData.Player.CurQuest.Temp.itemAward[index]);
		}

		void showQuest()
		{
			// With no quest there is nothing to show, so the panel is torn down through Distroy.
			if (GlobalData.Player.CurQuest == null) {
				Distroy();
				return;
			}
			// c1 page 1 is used for an achieved quest, page 0 for any other status.
			if (GlobalData.Player.CurQuest.Status == QuestStatus.Achieve) {
				statusCon.selectedIndex = 1;
			} else {
				statusCon.selectedIndex = 0;
			}
			// With no award array, numItems keeps its previous value.
			if (GlobalData.Player.CurQuest.Temp.itemAward != null) {
				itemList.numItems = GlobalData.Player.CurQuest.Temp.itemAward.Length;
			}
			descText.text = GlobalData.Player.CurQuest.Temp.missionsDesc;
			conText.text = getConText();
			fishLoader.visible = true;
			// A non-ship quest looks up its fish by Temp.fish. A ship quest looks up its ship by
			// Temp.condition and uses the ship's icon for the name image.
			if (GlobalData.Player.CurQuest.Temp.questType != QuestMgr.QuestType_Ship) {
				FishTemp ft = AppMain.Inst.ConfigMgr.FishConfig.Get(GlobalData.Player.CurQuest.Temp.fish);
				fishLoader.url = "Image/FishHead/" + ft.icon;
				fishNameLoader.url = "Image/FishName/" + ft.icon;
				shipRoot.visible = false;
			} else {
				ShipTemp temp = AppMain.Inst.ConfigMgr.ShipConfig.Get(GlobalData.Player.CurQuest.Temp.condition);
				fishNameLoader.url = "Image/shipName/" + temp.icon;
				fishLoader.visible = false;
				shipRoot.visible = true;
				// getSkinById must run before the next two lines, since it assigns
				// shipRoleModel.
				shipRoot.SetNativeObject(new GoWrapper(getSkinById(temp.id)));
				// Hides the model's Rolemodel object, then plays the model's default animation.
				shipRoleModel.Rolemodel.gameObject.SetActive(false);
				shipRoleModel.PlayFDefault();
			}
		}

		string getConText()
		{
			int num = GlobalData.Player.CurQuest.num;
			int needNum = GlobalData.Player.CurQuest.needNum;
			string color = string.Empty;
			string res = string.Empty;
			// Reaching or passing needNum shows green with CNConfig word 9; otherwise the line is
			// red with word 8. For example, num 3 and needNum 5 give red word 8 followed by
			// "(3/5)".
			if (num >= needNum) {
				color = "[color=#00ff00]";
				res = AppMain.Inst.ConfigMgr.CNConfig.Get(9).word;
			} else {
				res = AppMain.Inst.ConfigMgr.CNConfig.Get(8).word;
				color = "[color=#ff0000]";
			}

			return GlobalData.Player.CurQuest.Temp.targetDesc + "  " + color + res + " (" + num + "/" + needNum + ")" + color;
		}

		void clickRewardBtn()
		{
			// The quest is handed in before the panel is disposed.
			QuestMgr.FinishQuest();
			Dispose();
		}

		/// <summary>
		/// 获取船模型(播放动作)
		/// </summary>
		/// <returns>The skin by index.</returns>
		GameObject getSkinById(int skinId)
		{
			// Each call builds a new model object and overwrites the stored shipRoleModel,
			// ShipAnim and RoleAnim references before applying the skin.
			GameObject newGameObject = AppMain.Inst.ModelMgr.CreateShipRoleModel();
			shipRoleModel = newGameObject.GetComponent<ShipRoleModel>();
			shipRoleModel.AnimSpeed = 1.0626993f;
			ShipAnim = shipRoleModel.GetShipAnim();
			RoleAnim = shipRoleModel.Rolemodel.Anim;
			shipRoleModel.SetSkin(skinId);
			return newGameObject;
		}
	}
}
