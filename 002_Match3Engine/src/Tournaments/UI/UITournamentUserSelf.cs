/*
 * The player's own leaderboard row, which follows a target transform every LateUpdate but is
 * clamped inside the viewport, so it stays visible when the target scrolls away. SetTarget also
 * moves it to the front. UpdatePos with a positive time tweens to the target instead and sets
 * updateLock, which pauses the per-frame following until the tween completes.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Tournaments.UI
{
    public class UITournamentUserSelf : UITournamentUser
    {
        #region Fields
        [Space]
        public RectTransform viewport;
        [NonSerialized]
        public Transform target;
        [NonSerialized]
        public bool updateLock;

        private Vector3[] corners = new Vector3[4];
        #endregion

        #region Logic
        public void LateUpdate()
        {
            UpdatePos();
        }

        public void UpdatePos()
        {
            UpdatePos(0);
        }

        public void UpdatePos(float time)
        {
            if (target && !updateLock)
            {
                Vector3 worldPos = target.position;
                ((transform as RectTransform)).GetWorldCorners(corners);
                // World corners run bottom-left, top-left, top-right, bottom-right, so this is the
                // row's height.
                var yLength = corners[1].y - corners[0].y;
                viewport.GetWorldCorners(corners);
                // Keeps the row between the viewport bottom plus one row height and the viewport
                // top: bottom 0, top 10, height 2 turns y 1 into 2.
                worldPos.y = Mathf.Clamp(worldPos.y, corners[0].y+ yLength, corners[1].y);
                if (time>0)
                {
                    updateLock = true;
                    // The tween aims at the target's unclamped local position, not at worldPos.
                    transform.DOLocalMove(target.localPosition, time,false)
                        .SetEase(Ease.InOutCubic)
                        .OnComplete(() => { updateLock = false; });
                }
                else
                {
                    transform.position = worldPos;
                }
            }   
        }

        public void SetTarget(Transform target)
        {
            this.target = target;
            // Last sibling draws over the other rows.
            transform.SetAsLastSibling();
        } 
        #endregion
    }
}
