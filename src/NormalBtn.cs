using FairyGUI;

namespace Game
{
    /// <summary>
    /// The common button of the Base package; BasePanel.setItemExtension registers it for
    /// Base/NormalBtn.
    /// </summary>
    public class NormalBtn : GButton
    {
        public NormalBtn()
        {
        }
    }
}
