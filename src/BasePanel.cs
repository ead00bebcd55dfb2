using FairyGUI;

namespace Game
{
    /// <summary>
    /// Base of every panel. A subclass sets PanelName, pkgName and objName in its constructor and
    /// then calls CreateUI, which builds the view and runs OnInit at once, so a panel's fields are
    /// ready before its first Show. ViewMgr keeps the panel under PanelName until it is disposed.
    /// </summary>
    public class BasePanel : Window
    {
        public string PanelName;
        public string pkgName;
        public string objName;

        protected void CreateUI()
        {
            AppMain.Inst.ResMgr.AddUIPackage(pkgName);
            setItemExtension();
            contentPane = UIPackage.CreateObject(pkgName, objName).asCom;
            Init();
        }

        /// <summary>
        /// Registers the classes of the package's items before the view is built. Subclasses add
        /// their own items after calling this.
        /// </summary>
        protected virtual void setItemExtension()
        {
            AppMain.Inst.ResMgr.AddUIPackage("Base");
            UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("Base", "NormalBtn"), typeof(NormalBtn));
        }

        /// <summary>
        /// Takes the panel off the stage (OnHide runs) and out of ViewMgr, so the next GetView
        /// builds it anew.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            AppMain.Inst.ViewMgr.RemoveView(this);
        }

        public void Distroy()
        {
            Dispose();
        }
    }
}
