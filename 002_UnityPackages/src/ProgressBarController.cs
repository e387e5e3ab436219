/*
 * Drives a vertical progress bar whose fill and indicator outline use shader materials.
 * SetProgress is the one place the displayed value is written: it sets the fill's _Trim, moves the
 * indicator and updates the percent text. AddProgress, TweenToProgress and ResetProgress each kill
 * the running DOTween sequence in _addProgressSequence and build a new one. That new sequence
 * tweens progress through SetProgress while fading the indicator in or out, so only one such
 * animation runs at a time. Awake must run SetupMaterials before any of these, since they all use
 * the copied materials and shader IDs.
 */
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarController : MonoBehaviour
{
	public RawImage progressBarFillImage;
	public RawImage indicatorOutlineImage;
	public Image indicatorBGImage;
	public Image indicatorArrowImage;
	public Text progressText;
	
	public ParticleSystem progressParticle;

	[Range(0, 100)]
	public float progress;

	/// <summary>
	/// The value the current sequence is heading to. AddProgress adds to it, so repeated calls
	/// accumulate even while an animation is still running.
	/// </summary>
	private float _targetProgress;

	private Material _progressFillMat;
	private Material _progressIndicatorOutlineMat;

	private int _trimUniformID;
	private int _glowUniformID;
	private int _headLightGlowUniformID;

	private static readonly Color COLOR_CLEAR_WHITE = new Color(1, 1, 1, 0);

	public RectTransform progressIndicatorTransform;

	private Sequence _addProgressSequence;
	/// <summary>
	/// Arrow position captured in Awake. Each fill animation starts the arrow 20 units below it and
	/// slides it back.
	/// </summary>
	private Vector2 _arrowOriginalPos;

	public void SetProgress(float p)
	{
		progress = Mathf.Clamp(p, 0, 100);
		_progressFillMat.SetFloat(_trimUniformID, progress / 100);
		Vector2 pos = progressIndicatorTransform.anchoredPosition;
		// Indicator height follows the fill plus 4, capped at 712. With a 700-high fill at 50%, y
		// = 354; at 100%, y = 704.
		pos.y = Mathf.Min(progressBarFillImage.rectTransform.rect.height * (progress / 100) + 4, 712);
		progressIndicatorTransform.anchoredPosition = pos;
		progressText.text = Mathf.RoundToInt(progress) + "%";
	}

	public void ResetProgress()
	{
		_addProgressSequence.Kill();
		_addProgressSequence = DOTween.Sequence();
		_targetProgress = 0;
		// Glow, progress and outline all run together from time 0. Progress goes to 0 over one
		// second, so the callback that hides the indicator runs at 1 s.
		_addProgressSequence.Append(DOTween.To(()=> _progressFillMat.GetFloat(_glowUniformID), 
			x =>
			{
				_progressFillMat.SetFloat(_glowUniformID, x);
			}, 0, 0.5f));
		_addProgressSequence.Join(DOTween.To(()=> progress, 
			x => 
			{
				SetProgress(x);
			}, _targetProgress, 1));
		_addProgressSequence.Join(DOTween.To(()=> _progressIndicatorOutlineMat.GetFloat(_trimUniformID), x =>
		{
			_progressIndicatorOutlineMat.SetFloat(_trimUniformID, x);
		}, 0, 0.3f).SetEase(Ease.InQuad));
		_addProgressSequence.Join(indicatorBGImage.DOFade(0, 0.35f).SetEase(Ease.Linear));
		_addProgressSequence.Join(progressText.DOFade(0, 0.35f).SetEase(Ease.Linear));
		_addProgressSequence.Join(indicatorArrowImage.DOFade(0, 0.35f).SetEase(Ease.Linear));
		_addProgressSequence.AppendCallback(()=> 
		{
			progressIndicatorTransform.gameObject.SetActive(false);
		});
	}
	
	public void AddProgress(float p)
	{
		_addProgressSequence.Kill();
		// Snap to the previous target so a killed tween's halfway value isn't kept. For example,
		// at 40 heading to 60, adding 10 jumps to 60 and tweens to 70.
		progress = _targetProgress;
		_addProgressSequence = DOTween.Sequence();
		// Clamped so the target stays in 0..100; adding 30 at 90 targets 100.
		_targetProgress = Mathf.Clamp(_targetProgress + p, 0, 100);
		KLog.Debug("Target Progress"+_targetProgress);
		_progressFillMat.SetFloat(_headLightGlowUniformID, 0);
		_progressIndicatorOutlineMat.SetFloat(_trimUniformID, 0);
		progressIndicatorTransform.gameObject.SetActive(true);
		// Indicator parts start transparent and the arrow starts 20 units low, so the joined
		// tweens below fade them in and slide the arrow up.
		indicatorBGImage.color = COLOR_CLEAR_WHITE;
		progressText.color = COLOR_CLEAR_WHITE;
		indicatorArrowImage.color = COLOR_CLEAR_WHITE;
		indicatorArrowImage.rectTransform.anchoredPosition = _arrowOriginalPos - new Vector2(0, 20);
		progressParticle.Play();
		_addProgressSequence.Append(DOTween.To(()=> progress,
			x => 
			{
				SetProgress(x);
			}, _targetProgress, 1));
		_addProgressSequence.Join(DOTween.To(()=> _progressFillMat.GetFloat(_headLightGlowUniformID),
			x =>
			{
				_progressFillMat.SetFloat(_headLightGlowUniformID, x);
			}, 1, 1));
		_addProgressSequence.Join(DOTween.To(()=> _progressIndicatorOutlineMat.GetFloat(_trimUniformID),
			x =>
			{
				_progressIndicatorOutlineMat.SetFloat(_trimUniformID, x);
			}, 1, 0.5f).SetEase(Ease.InOutQuad));
		_addProgressSequence.Join(indicatorBGImage.DOFade(1, 0.5f).SetEase(Ease.Linear));
		_addProgressSequence.Join(progressText.DOFade(1, 0.5f).SetEase(Ease.Linear));
		_addProgressSequence.Join(indicatorArrowImage.DOFade(1, 0.5f).SetEase(Ease.Linear));
		_addProgressSequence.Join(indicatorArrowImage.rectTransform.DOAnchorPos(_arrowOriginalPos, 1f));

		// Only a full bar gets the _Glow tween, which starts halfway through the one-second fill.
		if (_targetProgress >= 100)
		{
			_addProgressSequence.Insert(0.5f, DOTween.To(()=> _progressFillMat.GetFloat(_glowUniformID), 
				x =>
				{
					_progressFillMat.SetFloat(_glowUniformID, x);
				}, 1, 0.5f));
		}
		
		_addProgressSequence.InsertCallback(0.7f, ()=> 
		{
			progressParticle.Stop();
		});

		// After a 2.5 s hold the outline trims away, and the joined fades, which Join places at
		// the same 2.5 s, hide the indicator parts.
		_addProgressSequence.Insert(2.5f, DOTween.To(()=>_progressIndicatorOutlineMat.GetFloat(_trimUniformID), x =>
		{
			_progressIndicatorOutlineMat.SetFloat(_trimUniformID, x);
		}, 0, 0.3f).SetEase(Ease.InQuad));
		_addProgressSequence.Join(indicatorBGImage.DOFade(0, 0.35f).SetEase(Ease.Linear));
		_addProgressSequence.Join(progressText.DOFade(0, 0.35f).SetEase(Ease.Linear));
		_addProgressSequence.Join(indicatorArrowImage.DOFade(0, 0.35f).SetEase(Ease.Linear));
		
		// Appended at the sequence end, about 2.85 s, after the fades have finished.
		_addProgressSequence.AppendCallback(()=> 
		{
			progressIndicatorTransform.gameObject.SetActive(false);
		});
	}

	public void TweenToProgress(float p)
	{
		_addProgressSequence.Kill();
		_targetProgress = progress;
		_addProgressSequence = DOTween.Sequence();
		// Unlike AddProgress, the new target is set directly rather than added. p isn't clamped
		// here; SetProgress still clamps each displayed value, and a p of 100 or more still
		// triggers the glow.
		_targetProgress = p;
		KLog.Debug("Target Progress"+_targetProgress);
		_progressFillMat.SetFloat(_headLightGlowUniformID, 0);
		_progressIndicatorOutlineMat.SetFloat(_trimUniformID, 0);
		progressIndicatorTransform.gameObject.SetActive(true);
		indicatorBGImage.color = COLOR_CLEAR_WHITE;
		progressText.color = COLOR_CLEAR_WHITE;
		indicatorArrowImage.color = COLOR_CLEAR_WHITE;
		indicatorArrowImage.rectTransform.anchoredPosition = _arrowOriginalPos - new Vector2(0, 20);
		progressParticle.Play();
		_addProgressSequence.Append(DOTween.To(()=> progress,
			x => 
			{
				SetProgress(x);
			}, _targetProgress, 1));
		_addProgressSequence.Join(DOTween.To(()=> _progressFillMat.GetFloat(_headLightGlowUniformID),
			x =>
			{
				_progressFillMat.SetFloat(_headLightGlowUniformID, x);
			}, 1, 1));
		_addProgressSequence.Join(DOTween.To(()=> _progressIndicatorOutlineMat.GetFloat(_trimUniformID),
			x =>
			{
				_progressIndicatorOutlineMat.SetFloat(_trimUniformID, x);
			}, 1, 0.5f).SetEase(Ease.InOutQuad));
		_addProgressSequence.Join(indicatorBGImage.DOFade(1, 0.5f).SetEase(Ease.Linear));
		_addProgressSequence.Join(progressText.DOFade(1, 0.5f).SetEase(Ease.Linear));
		_addProgressSequence.Join(indicatorArrowImage.DOFade(1, 0.5f).SetEase(Ease.Linear));
		_addProgressSequence.Join(indicatorArrowImage.rectTransform.DOAnchorPos(_arrowOriginalPos, 1f));

		if (_targetProgress >= 100)
		{
			_addProgressSequence.Insert(0.5f, DOTween.To(()=> _progressFillMat.GetFloat(_glowUniformID), 
				x =>
				{
					_progressFillMat.SetFloat(_glowUniformID, x);
				}, 1, 0.5f));
		}
		
		_addProgressSequence.InsertCallback(0.7f, ()=> 
		{
			progressParticle.Stop();
		});

		_addProgressSequence.Insert(2.5f, DOTween.To(()=>_progressIndicatorOutlineMat.GetFloat(_trimUniformID), x =>
		{
			_progressIndicatorOutlineMat.SetFloat(_trimUniformID, x);
		}, 0, 0.3f).SetEase(Ease.InQuad));
		_addProgressSequence.Join(indicatorBGImage.DOFade(0, 0.35f).SetEase(Ease.Linear));
		_addProgressSequence.Join(progressText.DOFade(0, 0.35f).SetEase(Ease.Linear));
		_addProgressSequence.Join(indicatorArrowImage.DOFade(0, 0.35f).SetEase(Ease.Linear));
		
		_addProgressSequence.AppendCallback(()=> 
		{
			progressIndicatorTransform.gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// Each bar gets its own material copies, so tweening _Trim and the glows doesn't change other
	/// images using the same materials. OnDestroy frees them.
	/// </summary>
	void SetupMaterials()
	{
		_progressFillMat = Instantiate(progressBarFillImage.material);
		progressBarFillImage.material = _progressFillMat;
		_progressIndicatorOutlineMat = Instantiate(indicatorOutlineImage.material);
		indicatorOutlineImage.material = _progressIndicatorOutlineMat;
		_trimUniformID = Shader.PropertyToID("_Trim");
		_glowUniformID = Shader.PropertyToID("_Glow");
		_headLightGlowUniformID = Shader.PropertyToID("_HeadLightGlow");
	}

	private void Awake()
	{
		SetupMaterials();
		// The indicator starts hidden; the animations show it and hide it again when they finish.
		progressIndicatorTransform.gameObject.SetActive(false);
		_arrowOriginalPos = indicatorArrowImage.rectTransform.anchoredPosition;
	}

	private void OnDestroy()
	{
		Destroy(_progressFillMat);
		Destroy(_progressIndicatorOutlineMat);
	}

	void Start ()
	{
		// Applies the Inspector value of progress once the materials exist.
		SetProgress(this.progress);
	}
	
}
