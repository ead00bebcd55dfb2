/*
 * Caches the root FairyGUI component of the UIPanel on the same GameObject when Start runs.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using DG.Tweening.Core;


public class RenderTextureMain : MonoBehaviour
{

    FairyGUI.GComponent _mainView;

    void Start()
    {
        _mainView = GetComponent<UIPanel>().ui;
    }


}
