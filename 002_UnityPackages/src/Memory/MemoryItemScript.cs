/*
 * Fills one entry in the memory list from a MemoryChip: its title, a tangram of the collected
 * pieces of its cover, and either a collected/total counter or a completed flag. SetMemoryChip
 * removes duplicate chips by position and decides which of these to show. It also adds a Button
 * that passes the memory and its de-duplicated chips to the listener set through
 * SetOnClickItemListener. The listener can be set before or after SetMemoryChip, because the click
 * handler reads the field only when the item is clicked.
 */
using System.Collections.Generic;
using Memory.entity;
using UnityEngine;
using UnityEngine.UI;

namespace Memory
{
    public class MemoryItemScript : MonoBehaviour
    {
        /// <summary>
        /// The chips dictionary passed to the callback is keyed by chip position and holds one chip
        /// per position.
        /// </summary>
        public delegate void OnClickItem(entity.Memory memory, Dictionary<int, Chip> chips);

        private Transform _mUiTangramContainer;
        private Transform _mUiTangram;
        private Text _mUiTitle;
        private Transform _mUiChipFlag;
        private Text _mUiChipCount;
        private Transform _mUiCompletedFlag;
        private OnClickItem _mOnClickItemListener;

        private void Awake()
        {
            _mUiTangramContainer = transform.Find("TangramContainer");
            _mUiTitle = transform.Find("Title").GetComponent<Text>();
            _mUiChipFlag = transform.Find("ChipFlag");
            _mUiChipCount = transform.Find("ChipCount").GetComponent<Text>();
            _mUiCompletedFlag = transform.Find("CompletedFlagImage");
            // The completed flag starts hidden, so an item whose chip list is never set shows no
            // flag.
            _mUiCompletedFlag.gameObject.SetActive(false);
        }

        public void SetMemoryChip(MemoryChip memoryChip)
        {
            if (memoryChip == null) {
                return;
            }
            var chips = UniqueChip(memoryChip.Chips);
            var memory = memoryChip.Memory;

            // Only memories with 1 or 4 chips get a tangram; any other count leaves _mUiTangram
            // null and the chip pieces are not drawn.
            switch (memory.AmountChips)
            {
                case 1:
                    _mUiTangram = TangramFactory.CreateTangram(TangramFactory.Type.One, _mUiTangramContainer).transform;
                    break;
                case 4:
                    _mUiTangram = TangramFactory.CreateTangram(TangramFactory.Type.Four, _mUiTangramContainer).transform;
                    break;
            }
            _mUiTitle.text = memory.Title;

            if (chips == null) {
                return;
            }
            // Counts unique positions against the required total; for example, chips at positions
            // 0, 2 and 2 of a 4-chip memory count as 2 and show "2/4".
            if (chips.Count >= memory.AmountChips) {
                _mUiChipCount.gameObject.SetActive(false);
                _mUiChipFlag.gameObject.SetActive(false);
                _mUiCompletedFlag.gameObject.SetActive(true);
            }
            else {
                _mUiChipCount.gameObject.SetActive(true);
                _mUiChipFlag.gameObject.SetActive(true);
                _mUiCompletedFlag.gameObject.SetActive(false);
                _mUiChipCount.text = chips.Count + "/" + memory.AmountChips;
            }
            
            if (_mUiTangram != null) {
                _mUiTangram.GetComponent<Tangram>().SetChip(memory.CoverPath, chips);
            }

            // The listener captures the local memory and chips, so a click reports the values from
            // this call.
            var button = transform.gameObject.AddComponent<Button>();
            if (button != null) {
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() =>
                {
                    _mOnClickItemListener?.Invoke(memory, chips);
                });
            }
        }

        /// <summary>
        /// Keeps the first chip for each position and skips null entries.
        /// </summary>
        private Dictionary<int, Chip> UniqueChip(List<Chip> chips)
        {
            var chipMap = new Dictionary<int, Chip>();
            foreach (var chip in chips)
            {
                if (chip == null) {
                    continue;
                }
                var pos = chip.Pos;
                if (!chipMap.ContainsKey(pos)) {
                    chipMap.Add(pos, chip);
                }
            }
            return chipMap;
        }

        public void SetOnClickItemListener(OnClickItem listener)
        {
            _mOnClickItemListener = listener;
        }

        /// <summary>
        /// Clears the click listeners and the callback so the destroyed item keeps no reference to
        /// the list panel.
        /// </summary>
        private void OnDestroy()
        {
            var button = transform.gameObject.GetComponent<Button>();
            if (button != null) {
                button.onClick.RemoveAllListeners();
            }
            _mOnClickItemListener = null;
        }
    }
}
