/*
 * Draws a segmented bar of equal-width images and shows a level by enabling the first N segments
 * out of a maximum. Rebuild destroys the generated child container and calls CreateFill, which
 * lays out one Image per segment in a grid and gives every segment except the last a separator
 * child. UpdateFill then enables segments by sibling index. Changing the maximum forces a rebuild
 * and lowers the current level to fit, while changing the level only toggles visibility on the
 * images that CreateFill stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class UISkillLevelBar : MonoBehaviour
    {
        /// <summary>
        /// Serialized but hidden, so the generated container and image list survive saving and
        /// reloading without showing in the Inspector.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private GameObject m_FillContainer;

        [HideInInspector]
        [SerializeField]
        private List<Image> m_FillImages;

        [Serializable]
        public class FillInfo
        {
            public Sprite fillSprite;
            public float fillSpacing;
            public Sprite separatorSprite;

            public Image.Type fillType = Image.Type.Sliced;
            public RectOffset fillPadding = new RectOffset();
            public Vector2 separatorOffset = Vector2.zero;
        }

        [SerializeField]
        private FillInfo m_FillInfo = new FillInfo();

        [SerializeField]
        private int m_MaxLevel = 4;

        [SerializeField]
        private int m_CurLevel = 4;

        public int maxLevel
        {
            get { return m_MaxLevel; }
            set { SetMaxLevel(value); }
        }

        public int level
        {
            get { return m_CurLevel; }
            set { SetLevel(value); }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>
        /// Negative values clamp to 0. An unchanged value does nothing, so no rebuild happens.
        /// </summary>
        public void SetMaxLevel(int value)
        {
            if (value < 0) value = 0;
            if (m_MaxLevel != value)
            {
                m_MaxLevel = value;
                if (m_CurLevel > m_MaxLevel) m_CurLevel = m_MaxLevel;
                Rebuild();
            }
        }

        /// <summary>
        /// Set the amount of the skill bar's fill.
        /// </summary>
        /// <param name="value">Number of filled segments. Values less than 0 will be clamped.</param>
        public void SetLevel(int value)
        {
            // Only the lower bound is clamped. A value above maxLevel is stored as given and
            // enables every segment.
            if (value < 0) value = 0;
            if (m_CurLevel != value)
            {
                m_CurLevel = value;
                UpdateFill();
            }
        }

        public void Rebuild()
        {
            if (m_FillContainer != null)
            {
                // Destroy is deferred in play mode, while edit mode needs DestroyImmediate. In
                // play mode the old container still exists while the new one is built.
                if (Application.isPlaying)
                {
                    Destroy(m_FillContainer);
                }
                else
                {
                    DestroyImmediate(m_FillContainer);
                }
            }
            // CreateFill must run first because it repopulates m_FillImages, which UpdateFill
            // reads.
            CreateFill();
            UpdateFill();

        }
        public void UpdateFill()
        {
            if (m_FillImages == null || m_FillImages.Count == 0) return;
            foreach (var fillImage in m_FillImages)
            {
                // Segments are the container's only children, added in creation order, so sibling
                // index equals segment number. With level 2, segments 0 and 1 are shown and the
                // rest are hidden.
                if (fillImage.transform.GetSiblingIndex() < m_CurLevel)
                {
                    fillImage.enabled = true;
                }
                else
                {
                    fillImage.enabled = false;
                }
            }
        }

        private void CreateFill()
        {
            m_FillContainer = new GameObject("Fills", typeof(RectTransform));
            m_FillContainer.layer = gameObject.layer;
            m_FillContainer.transform.SetParent(gameObject.transform, false);
            var fillContainerRectT = m_FillContainer.transform as RectTransform;
            // Sizes the container to this component's rect so the grid cells fill the whole bar.
            fillContainerRectT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rectTransform.rect.height);
            fillContainerRectT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectTransform.rect.width);

            // Fixed size
            var fillSize = new Vector2((rectTransform.rect.width - m_FillInfo.fillSpacing * (m_MaxLevel - 1) - m_FillInfo.fillPadding.horizontal) / m_MaxLevel
                , fillContainerRectT.rect.height - m_FillInfo.fillPadding.vertical);


            var gridGroup = m_FillContainer.AddComponent<GridLayoutGroup>();
            gridGroup.spacing = new Vector2(m_FillInfo.fillSpacing, 0);
            gridGroup.cellSize = fillSize;
            gridGroup.padding = m_FillInfo.fillPadding;

            m_FillImages = new List<Image>();
            for (int i = 0; i < m_MaxLevel; i++)
            {
                var go = new GameObject("Fill " + i, typeof(RectTransform));
                go.layer = gameObject.layer;
                go.transform.SetParent(m_FillContainer.transform, false);
                var image = go.AddComponent<Image>();
                image.type = m_FillInfo.fillType;
                image.sprite = m_FillInfo.fillSprite;
                m_FillImages.Add(image);

                // The last segment has no gap after it, so it gets no separator.
                if (i < m_MaxLevel - 1)
                {
                    var separatorGo = new GameObject("Separator", typeof(RectTransform));
                    separatorGo.layer = gameObject.layer;
                    separatorGo.transform.SetParent(go.transform);
                    var separatorImage = separatorGo.AddComponent<Image>();
                    separatorImage.sprite = m_FillInfo.separatorSprite;

                    var rt = separatorGo.transform as RectTransform;
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_FillInfo.separatorSprite.rect.width);
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_FillInfo.separatorSprite.rect.height);
                    // Anchoring to the segment's top-right corner with a top-left pivot starts the
                    // separator at the segment's right edge, in the spacing gap, shifted by
                    // separatorOffset.
                    rt.anchorMin = new Vector2(1f, 1f);
                    rt.anchorMax = new Vector2(1f, 1f);
                    rt.pivot = new Vector2(0f, 1f);
                    rt.anchoredPosition = m_FillInfo.separatorOffset;
                }
            }
        }
    }
}
