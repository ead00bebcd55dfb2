/*
 * Drives one background Spine element that scrolls across the scene. Awake reparents it under the
 * Buyu scene and caches its SkeletonAnimation, and Start calls ReBorn once. ReBorn can be called
 * again later to reuse the instance. ReBorn places the element at the start point, loops the
 * "animation" clip and begins a 5-second linear tween toward the end point. When that tween
 * completes, useOver clears UseFlag and parks the object off-screen at x = -10000.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

namespace Game
{
    /// <summary>
    /// Buyu飞出屏幕背景元素控制
    /// </summary>
    public class ElementModel:MonoBehaviour
    {

        /// <summary>
        /// 格式路径
        /// </summary>
        string path;

        /// <summary>
        /// 属性
        /// </summary>
        string elename=string.Empty;

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            set
            {
                this.elename = value;
            }
            get
            {
                return this.elename;
            }
        }

        /// <summary>
        /// spine播放
        /// </summary>
        private SkeletonAnimation anim;

        /// <summary>
        /// 缓存位置
        /// </summary>
        private static Vector3 cacheVec=new Vector3(-10000,0,0);
        /// <summary>
        /// 起始位置
        /// </summary>
        private static Vector3 startVec = new Vector3(1500, -283, -33);
        /// <summary>
        /// 结束位置
        /// </summary>
        private static Vector3 endVec = new Vector3(-1500, -283, -33);

        /// <summary>
        /// 是否使用标志
        /// </summary>
        public bool UseFlag = false;

        void Awake()
        {
            // BuyuManager.Inst and its scene must already exist when this component wakes, or this
            // line throws.
            this.transform.SetParent(BuyuManager.Inst.scene.transform);
            this.anim = this.GetComponent<SkeletonAnimation>();
        }

        void Start()
        {
            this.ReBorn();
        }

        /// <summary>
        /// 移动元素
        /// </summary>
        private void DoMove()
        { 
            // The element covers the 3000 units from x = 1500 to x = -1500 in 5 seconds, so it
            // moves at 600 units per second.
            this.tw = this.transform.DOLocalMove(endVec,5).SetEase(Ease.Linear);
            // DOTween runs OnComplete only when the tween reaches its end, so UseFlag stays true
            // for the whole pass.
            this.tw.OnComplete(useOver);
        }

        private Tweener tw;


        /// <summary>
        /// 移出目标位置后 释放该元素
        /// </summary>
        private void useOver()
        {
            this.UseFlag = false;
            this.transform.position = cacheVec;
        }

        /// <summary>
        /// 复用
        /// </summary>
        public void ReBorn()
        {
            // UseFlag is raised before the move starts, so the instance counts as in use from the
            // first frame of the pass.
            this.UseFlag = true;
            this.transform.position = startVec;
            SpineUtil.PlayAction(this.anim, "animation", true, 1,0);
            this.DoMove();
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            Destroy(gameObject);
        }
    }
}
