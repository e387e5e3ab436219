using System.Collections.Generic;
using Common.Application.Loader;
using Memory.entity;
using UnityEngine;
using UnityEngine.UI;

namespace Memory
{
    /// <summary>
    /// Shows which parts of a memory's cover are collected. Each chip mask from
    /// FindAllChipTransforms holds an Image that gets the whole cover, and only masks whose index
    /// matches a collected chip's position are turned on.
    /// </summary>
    public abstract class Tangram : MonoBehaviour
    {
        private Transform[] _mTangramMasks;
        private Image[] _mImages;
        /// <summary>
        /// Subclasses return the mask transforms, each with a child named "Image"; the array order
        /// fixes which chip position each mask stands for.
        /// </summary>
        protected abstract Transform[] FindAllChipTransforms();

        private void Awake()
        {
            // All masks start hidden with no sprite, so a chip that is not collected never shows
            // part of the cover.
            _mTangramMasks = FindAllChipTransforms();

            var count = _mTangramMasks.Length;
            _mImages = new Image[count];
            for (var i = 0; i < count; i++) {
                var mask = _mTangramMasks[i];
                mask.gameObject.SetActive(false);

                _mImages[i] = mask.Find("Image").GetComponent<Image>();
                _mImages[i].sprite = null;
            }
        }

        public void SetChip(string uri, Dictionary<int, Chip> chips)
        {
            // Every mask image gets the same cover sprite, so each visible mask shows its own part
            // of the one picture; a null sprite leaves the images empty.
            ImageLoader.LoadImage<Sprite>(uri, sprite =>
            {
                if (sprite == null) {
                    return;
                }
                foreach (var image in _mImages)
                { 
                    image.sprite = sprite;
                }
            });
            foreach (var chip in chips.Values)
            {
                var pos = chip.Pos;
                // Positions outside the mask array are ignored; with 4 masks, a chip at position 4
                // or -1 shows nothing.
                if (pos >= 0 && pos < _mTangramMasks.Length) {
                    _mTangramMasks[pos].gameObject.SetActive(true);
                }
            }
        }
    }
}
