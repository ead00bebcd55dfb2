/*
 * Shows the achievement dialog with a list of five category buttons and a list of achievement rows
 * for the chosen category. Choosing a category fetches that category's records from the
 * achievement save, sorts them and sets the row count, after which the list calls the row renderer
 * for each index to bind a record. On show, category 0 is loaded and its button is marked
 * selected. The close button and the mask added through UIUtils both call Dispose.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Game
{
    //成就界面
    public class AchievePanel : BasePanel
    {
        private GList typeList;
        private GList itemList;
        List<AchieveData> selectTypeList;

        AchieveTypeBtn selectBtn;
        GComponent closeBtn;

        public AchievePanel()
        {
            PanelName = "AchievePanel";
            pkgName = "Achieve";
            objName = "AchievePanel";
            CreateUI();

        }

        protected override void OnInit()
        {
            base.OnInit();
            closeBtn = contentPane.GetChild("n14").asCom;
            closeBtn.onClick.Add(Dispose);
            typeList = contentPane.GetChild("typeList").asList;
            itemList = contentPane.GetChild("itemList").asList;
            typeList.itemRenderer = renderTypeBtns;
            itemList.itemRenderer = renderItemList;
            typeList.onClickItem.Add(clickTypeBtn);
            typeList.numItems = 5;
            UIUtils.AddMask(contentPane, Dispose);

        }
        protected override void setItemExtension()
        {
            base.setItemExtension();
            // These extensions make the package create AchieveTypeBtn and AchieveItem objects,
            // which the renderers and the cast in OnShown depend on; without them those casts give
            // null.
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "TypeBtn"), typeof(AchieveTypeBtn));
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "AchieveItem"), typeof(AchieveItem));
        }

        protected override void DoShowAnimation()
        {
            UIUtils.ShowDialogAnim(contentPane);
            base.DoShowAnimation();
        }

        protected override void DoHideAnimation()
        {
            UIUtils.HideDialogAnim(contentPane);
            base.DoHideAnimation();
        }
        protected override void OnShown()
        {
            base.OnShown();
            showByType(0);
            // The first category button is marked selected so the selection matches the type 0
            // list loaded just above.
            selectBtn = typeList.GetChildAt(0).asCom as AchieveTypeBtn;
            selectBtn.selected = true;
            UIUtils.ShowOverScreenPanel();

           
        }
        protected override void OnHide()
        {
            base.OnHide();
            UIUtils.HideOverScreenPanel();
     
        }
        void renderTypeBtns(int index, GObject obj)
        {
            AchieveTypeBtn itemCom = obj as AchieveTypeBtn;
            itemCom.SetData(index);
        }
        void renderItemList(int index, GObject obj)
        {
            AchieveItem itemCom = obj as AchieveItem;
            // The list passes indexes below the count set in showByType, so every index falls
            // inside selectTypeList.
            itemCom.SetData(selectTypeList[index]);
        }

        void clickTypeBtn(EventContext con)
        {
            selectBtn = con.data as AchieveTypeBtn;
            showByType(selectBtn.AchieveType);

        }
        void showByType(int type)
        {
            if (selectTypeList == null)
            {
                selectTypeList = new List<AchieveData>();
            }
            selectTypeList = AchieveMgr.Inst.achieveSave.GetAchieveByType(type);
            // Sort uses the default comparer of AchieveData, so row order depends on how that type
            // compares its instances.
            selectTypeList.Sort();
            itemList.numItems = selectTypeList.Count;
            Debug.Log(type + "   " + selectTypeList.Count);
        }
    }

}
