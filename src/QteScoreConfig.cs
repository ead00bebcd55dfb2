/*
 * Registers the "QteScore" UI package and binds its ClickCountItem and QteStatusItem components to
 * the classes of those names, so the factory methods return typed instances. AddPackage must run
 * before the Get methods, because their `as` casts rely on these bindings.
 */
using UnityEngine;
using FairyGUI;

namespace Game
{
	public class QteScoreConfig
	{
		public static void AddPackage()
		{
			AppMain.Inst.ResMgr.AddUIPackage("QteScore");
			string url = UIPackage.GetItemURL("QteScore", "ClickCountItem");
			UIObjectFactory.SetPackageItemExtension(url, typeof(QteClickCountItem));
			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("QteScore", "QteStatusItem"), typeof(QteStatusItem));
		}

		public static void RemovePakcage()
		{
			AppMain.Inst.ResMgr.RemoveUIPackage("QteScore");
		}

		public static QteClickCountItem GetClickCountItem()
		{
			return UIPackage.CreateObject("QteScore", "ClickCountItem").asCom as QteClickCountItem;
		}

		public static QteStatusItem GetStatusItem()
		{
			return UIPackage.CreateObject("QteScore", "QteStatusItem").asCom as QteStatusItem;
		}
	}
}
