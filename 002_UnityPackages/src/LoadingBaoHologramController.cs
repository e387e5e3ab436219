/*
 * Plays the "Loading" and "LoadingOut" states on layer 5 of the Animator found under
 * TransitionScene's _baoAnimRoot. Each call restarts the state from its beginning.
 */
using Scenes;
using UnityEngine;

// 转场加载动画：驱动Bao的Movement Layer（第5层）
public class LoadingBaoHologramController : MonoBehaviour
{
	private const int MovementLayer = 5;

	private Animator _baoAnim;

	private void Awake()
	{
		// Awake needs a TransitionScene in the loaded scenes whose _baoAnimRoot has an Animator
		// component.
		_baoAnim = FindObjectOfType<TransitionScene>()._baoAnimRoot.GetComponent<Animator>();
	}

	public void StartAnimation()
	{
		_baoAnim.Play("Loading", MovementLayer, 0f);
	}

	public void StopAnimation()
	{
		_baoAnim.Play("LoadingOut", MovementLayer, 0f);
	}
}
