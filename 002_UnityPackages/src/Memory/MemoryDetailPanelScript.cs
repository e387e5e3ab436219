/*
 * Shows one memory's detail screen: its title, cover image, text and a voice clip the user can
 * play or pause, with a fill bar that tracks playback. OnInitUi reads the "memory" parameter,
 * fills the UI and wires the back and play buttons. It then checks the browsed-memory list kept
 * through PrefsUtils to decide whether the clip plays by itself, and adds this memory's id to that
 * list. Playback goes through PlayAudio, which starts the Refresh coroutine to move the progress
 * bar and reset the button when the clip stops. Background music is stopped while the panel is
 * open and restarted when it is destroyed.
 */
using System;
using System.Collections;
using Common.Application.Loader;
using Common.System.Base.Data;
using Common.System.Base.UI.Core;
using Main;
using Memory.entity;
using Memory.report;
using UnityEngine;
using UnityEngine.UI;

namespace Memory
{
    public class MemoryDetailPanelScript : BaseUi
    {
        [SerializeField] private Button backImage;
        [SerializeField] private Text titleText;
        [SerializeField] private Image memoryImage;
        [SerializeField] private Image progressBar;
        [SerializeField] private Transform contentTextPanel;
        [SerializeField] private Transform buttonPanel;
        private Text _contentText;
        private ScrollRect _contentTextScrollRect;
        private Transform _topShadeUi;
        private Transform _bottomShadeUi;
        private Image _mAudioStatusIcon;
        private Text _mAudioStatusText;
        private AudioSource _mAudioSource;
        private entity.Memory _mMemory;

        private Sprite _playIcon;
        private Sprite _pauseIcon;
        private bool _isFirst;

        public override void OnInitUi()
        {
            _contentTextScrollRect = contentTextPanel.GetComponent<ScrollRect>();
            _contentText = contentTextPanel.Find("ContentText").GetComponent<Text>();
            _topShadeUi = contentTextPanel.Find("TopShadePanel");
            _bottomShadeUi = contentTextPanel.Find("BottomShadePanel");
            _topShadeUi.gameObject.SetActive(false);
            _bottomShadeUi.gameObject.SetActive(false);
            // Stopping the background music here pairs with PlayBgm in OnDestroyUi, so the voice
            // clip never plays over it while the panel is open.
            GlobalAudioController.GetInstance().StopBgm();
            _mAudioStatusIcon = buttonPanel.Find("Image").GetComponent<Image>();
            _mAudioStatusText = buttonPanel.Find("Text").GetComponent<Text>();
            // The back listener is added before the parameter check, so the panel can still close
            // when no memory was passed; the report then uses id 0.
            backImage.onClick.AddListener((() =>
            {
                UiManager.Instance.CloseUi("MemoryDetail", true);
                mate_memories_detail.ReportAll(mate_memories_detail.action_back, _mMemory?.Id ?? 0, _isFirst);
            }));
            // The key "memory" must match the dictionary that opens this panel; when it is
            // missing, the rest of setup is skipped.
            _mMemory = GetParam<entity.Memory>("memory");
            if (_mMemory == null) {
                return;
            }
            // This must run before HadBrowsedThis, which adds this id to the browsed list; after
            // that call the check would always return false for this memory.
            _isFirst = ShouldAutoPlayAudio();
            titleText.text = _mMemory.Title;
            ImageLoader.LoadImage<Sprite>(_mMemory.CoverPath, sprite =>
            {
                memoryImage.sprite = sprite;
            });
            progressBar.fillAmount = 0;
            _contentText.text = _mMemory.TextContent;
            buttonPanel.GetComponent<Button>().onClick.AddListener(OnClickPlayButton);
            _mAudioSource = buttonPanel.gameObject.AddComponent<AudioSource>();
            _playIcon = Resources.Load<Sprite>("Drawable/Memory/Aii_memory_detail_button_pause_play");
            _pauseIcon = Resources.Load<Sprite>("Drawable/Memory/Aii_memory_detail_button_pause_ico");
            if (_isFirst) {
                StartCoroutine(AutoPlayAudio());
            }

            HadBrowsedThis(_mMemory.Id);
            mate_memories_detail.ReportAll(mate_memories_detail.action_show, _mMemory.Id, _isFirst);
        }

        public override void OnDestroyUi()
        {
            base.OnDestroyUi();
            GlobalAudioController.GetInstance().PlayBgm();
        }
        
        /// <summary>
        /// Waits until the end of the first frame so the panel's setup is done before playback
        /// starts.
        /// </summary>
        private IEnumerator AutoPlayAudio()
        {
            yield return new WaitForEndOfFrame();
            PlayAudio();
        }

        private void OnClickPlayButton()
        {
            KLog.Debug("MemoryDetailPanelScript OnClickPlayButton");
            if (_mAudioSource.isPlaying)
            {
                PauseAudio();
                mate_memories_detail.ReportAll(mate_memories_detail.action_to_pause, _mMemory.Id, _isFirst);
            }
            else
            {
                PlayAudio();
                mate_memories_detail.ReportAll(mate_memories_detail.action_to_play, _mMemory.Id, _isFirst);
            }
        }

        private void PlayAudio()
        {
            // The clip is read as soon as LoadAudio returns, so playback starts only if the
            // callback has delivered a clip by then; otherwise the method returns and the UI is
            // left as it was.
            AudioClip clip = null;
            AudioLoader.LoadAudio<AudioClip>(_mMemory.AudioPath, audioClip =>
            {
                clip = audioClip;
            });
            if (clip == null) {
                return;
            }
            KLog.Debug("playAudio:" + clip.length);
            _mAudioSource.clip = clip;
            _mAudioSource.Play(0);
            SetOnPlayingUi();
            // Each successful play starts a new Refresh coroutine, which runs as long as the
            // source keeps playing.
            StartCoroutine(Refresh());
        }

        /// <summary>
        /// Sets the bar's fill to elapsed time over clip length on each fixed update while the
        /// source plays; for example, 30 s into a 120 s clip gives 0.25.
        /// </summary>
        private IEnumerator Refresh()
        {
            if (_mAudioSource == null)
            {
                yield break;
            }

            while (_mAudioSource.isPlaying)
            {
                if (_mAudioSource.clip != null && _mAudioSource.clip.length > 0)
                {
                    var percent = _mAudioSource.time / _mAudioSource.clip.length;
                    KLog.Debug("Refresh:" + percent);
                    progressBar.fillAmount = percent;
                    yield return new WaitForFixedUpdate();
                }
            }
            // The loop ends when playback stops, whether the clip ran out or PauseAudio was
            // called, and the button goes back to its play icon and label.
            if (!_mAudioSource.isPlaying) {
                SetOnPauseUi();
            }
        }

        private void PauseAudio()
        {
            _mAudioSource.Pause();
            SetOnPauseUi();
        }

        private void SetOnPlayingUi()
        {
            _mAudioStatusIcon.sprite = _pauseIcon;
            _mAudioStatusText.text = "暂停";
        }

        private void SetOnPauseUi()
        {
            _mAudioStatusIcon.sprite = _playIcon;
            _mAudioStatusText.text = "播放";
        }

        /// <summary>
        /// Returns true only when a browsed list exists and does not contain this memory's id; for
        /// example, with "3;5;" id 5 gives false and id 7 gives true. A null list gives false.
        /// </summary>
        private bool ShouldAutoPlayAudio()
        {
            var browsedList = PrefsUtils.GetBrowsedMemoryList();
            var browsedIds = browsedList?.Split(';');

            if (browsedIds == null || browsedIds.Length == 0) {
                // 首次记录
                return false;
            }

            if (_mMemory == null) {
                return false;
            }

            foreach (var key in browsedIds)
            {
                if (key.Equals(_mMemory.Id.ToString())) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Appends the id followed by ';' when it is not already listed, so "3;5;" with id 7
        /// becomes "3;5;7;". The trailing empty entry produced by Split matches no id. Nothing is
        /// written when the stored list is null.
        /// </summary>
        private void HadBrowsedThis(long memoryId)
        {
            var isExist = false;
            var browsedList = PrefsUtils.GetBrowsedMemoryList();
            var browsedIds = browsedList?.Split(';');
            
            if (browsedIds == null || browsedIds.Length == 0) {
                return;
            }

            foreach (var key in browsedIds)
            {
                if (key.Equals(memoryId.ToString())) {
                    isExist = true;
                    break;
                }
            }

            if (!isExist) {
                browsedList += memoryId + ";";
                PrefsUtils.SetBrowsedMemoryList(browsedList);
            }
        }
    }
}
