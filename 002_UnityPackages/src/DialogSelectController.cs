/*
 * Animates dialogue option buttons. Awake records each option's anchored position and hides every
 * option. ShowDialogOptions restores them and builds a staggered sequence in which each option
 * drops 70 units into its home spot while fading in. OnSelectDialog, called from a UI event, plays
 * a particle burst at the picked option, slides the others down while fading them out, pulses the
 * picked one, and then hides all options. Each sequence is killed before it is rebuilt, so old
 * tweens stop moving the same transforms.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SELMEREL;
using UnityEngine.EventSystems;


public class DialogSelectController : MonoBehaviour
{

    public RectTransform[] dialogOptionTransforms;
    /// <summary>
    /// These are captured once in Awake and restored on every reset, because the tweens change
    /// anchoredPosition.
    /// </summary>
    private Vector2[ ] _optionsOriginPos;
    private Sequence _dialogAnimSeq;
    /// <summary>
    /// This is kept apart from _dialogAnimSeq so the pulse on the picked option runs alongside the
    /// others' exit.
    /// </summary>
    private Sequence _selectedSeq;

    public ParticleSystem dialogParticle;

	void Awake ()
	{
	    // This must run first, because ResetDialogOptions reads the stored positions.
	    SetOptionsOriginPos();
	    ResetDialogOptions();
	}

    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update () {
        // Pressing A replays the show animation.
        if (Input.GetKeyDown(KeyCode.A))
	    {
	        ShowDialogOptions();
	    }
	}

    void SetOptionsOriginPos()
    {
        _optionsOriginPos = new Vector2[dialogOptionTransforms.Length];
        for (int i = 0; i < dialogOptionTransforms.Length; i++)
        {
            _optionsOriginPos[i] = dialogOptionTransforms[i].anchoredPosition;
        }
    }

    void ResetDialogOptions()
    {
        var length = dialogOptionTransforms.Length;
        for (int i = 0; i < length; i++)
        {
            var t = dialogOptionTransforms[i];
            t.anchoredPosition = _optionsOriginPos[i];
            t.localScale = Vector3.one;
            t.gameObject.SetActive(false);

            var image = t.GetComponent<Image>();
            var text = t.GetComponentInChildren<Text>();

            image.ClearAlpha();
            text.ClearAlpha();
        }
    }

    public void ShowDialogOptions()
    {
        ResetDialogOptions();
        _selectedSeq.Kill();
        _dialogAnimSeq.Kill();
        _dialogAnimSeq = DOTween.Sequence();

        for (int i = 0; i < dialogOptionTransforms.Length; i++)
        {
            // Each option starts 0.1 s after the one before and takes 0.5 s. With three options,
            // the last starts at 0.2 s and the sequence ends at 0.7 s.
            var animStart = i * .1f;
            var animDuration = 0.5f;

            var t = dialogOptionTransforms[i];

            var image = t.GetComponent<Image>();
            var text = t.GetComponentInChildren<Text>();
            t.gameObject.SetActive(true);

            // This is read just after the reset, so it equals the stored origin. The option starts
            // 70 units higher and tweens back down.
            var originPos = t.anchoredPosition;
            var startPos = originPos;
            startPos.y += 70;
            t.anchoredPosition = startPos;

            // Insert places the image fade at animStart. The two Joins attach the text fade and
            // the move to that same start, so all three run together.
            _dialogAnimSeq.Insert(animStart, image.DOFade(1, animDuration).SetEase(Ease.OutBack));
            _dialogAnimSeq.Join(text.DOFade(1, animDuration).SetEase(Ease.OutBack));
            _dialogAnimSeq.Join(t.DOAnchorPos(originPos, animDuration));
        }
    }

    public void OnSelectDialog(BaseEventData data)
    {
        // pointerPress is the object that took the press, and it is compared by reference with the
        // option list below.
        var selectedT =((PointerEventData) data).pointerPress.GetComponent<RectTransform>();
        dialogParticle.transform.localPosition = selectedT.localPosition;
        // Stop and then Play restarts the burst even if it is still playing.
        dialogParticle.Stop();
        dialogParticle.Play();
        _dialogAnimSeq.Kill();
        _dialogAnimSeq = DOTween.Sequence();
        for (int i = 0; i < dialogOptionTransforms.Length; i++)
        {
            var t = dialogOptionTransforms[i];
            if (t == selectedT)
            {
                continue;
            }

            // The stagger uses the original index, so the skipped selected option leaves a gap in
            // the timing.
            var animStart = i*.05f;
            var animDuration = 0.5f;
            var image = t.GetComponent<Image>();
            var text = t.GetComponentInChildren<Text>();

            // The target is 70 units below the current position, so options that were still moving
            // slide down from wherever they are.
            var originPos = t.anchoredPosition;
            var targetPos = originPos;
            targetPos.y -= 70;

            _dialogAnimSeq.Insert(animStart, image.DOFade(0, animDuration).SetEase(Ease.OutBack));
            _dialogAnimSeq.Join(text.DOFade(0, animDuration).SetEase(Ease.OutBack));
            _dialogAnimSeq.Join(t.DOAnchorPos(targetPos, animDuration));
        }

        //  选中的独有动画
        var selectedImage = selectedT.GetComponent<Image>();
        var selectedText = selectedT.GetComponentInChildren<Text>();
        float selectedAnimDur = 0.7f;
        _selectedSeq.Kill();
        _selectedSeq = DOTween.Sequence();
        // The option squashes to 0.9 over 0.1 s, then grows to 1.5 over 0.7 s while fading, for
        // 0.8 s in total.
        _selectedSeq.Append(selectedT.DOScale(0.9f, 0.1f).SetEase(Ease.InCirc));
        _selectedSeq.Append(selectedT.DOScale(1.5f, selectedAnimDur));
        _selectedSeq.Join(selectedImage.DOFade(0, selectedAnimDur).SetEase(Ease.OutBack));
        _selectedSeq.Join(selectedText.DOFade(0, selectedAnimDur).SetEase(Ease.OutBack));
        // This runs at 0.8 s. With four options, the latest other fade ends at 3×0.05+0.5 = 0.65
        // s, so every option is invisible before all are deactivated.
        _selectedSeq.AppendCallback(() =>
        {
            for (int i = 0; i < dialogOptionTransforms.Length; i++)
            {
                dialogOptionTransforms[i].gameObject.SetActive(false);
            }
        });

    }
}
