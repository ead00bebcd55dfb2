/*
 * Shows a full-screen loading cover drawn above all other panels. ShowLoading picks a random
 * image, shows the panel, stores the callback, runs the optional dcb at once and plays the show
 * transition. One second after the panel is shown, a one-shot timer runs the stored callback once
 * and disposes the panel.
 */
using FairyGUI;
using System;

namespace Game
{
	public class LoadingPanel : BasePanel
	{
		Transition show, hide;
		GLoader imgLoader;
		Action callback, doCallback;
		int imgCount = 2;
		public LoadingPanel()
		{
			PanelName = "LoadingPanel";
			pkgName = "Load";
			objName = "LoadPanel";
			CreateUI();
		}

		protected override void OnInit()
		{
			base.OnInit();
			contentPane.MakeFullScreen ();
			// The maximum sorting order keeps the cover above every other panel.
			sortingOrder = Int32.MaxValue;
			imgLoader = contentPane.GetChild ("n12").asLoader;
			show = contentPane.GetTransition("show");
			hide = contentPane.GetTransition("hide");
		}

		protected override void DoShowAnimation()
		{
			UIUtils.ShowPanelAnim(this);
			base.DoShowAnimation();
		}

		protected override void DoHideAnimation()
		{
			UIUtils.HidePanelAnim(this);
		}

		protected override void OnShown()
		{
			base.OnShown();		
			// Fires once after one second.
			Timers.inst.Add (1, 1,hidepanel);
		}

		void hidepanel(object  o = null)
		{
			if (callback != null)
			{
				callback();
				callback = null;
			}
			HideLoading();
		}

		public void ShowLoading(Action cb, Action dcb = null)
		{
			randomLoadimg ();
			Show();
			// Setting the callback after Show() still works, because it is read only when the
			// one-second timer fires.
			callback = cb;
			doCallback = dcb;
			if (doCallback != null)
			{
				doCallback();
			}
			show.Play();
		}

		public void HideLoading()
		{
			Dispose();
		}

		void randomLoadimg()
		{
			// Image index drawn between 0 and imgCount, giving names such as loading_0.
			imgLoader.url = "Image/Loading/loading_" + RandomUtil.Random (0, imgCount);
		}
	}
}
