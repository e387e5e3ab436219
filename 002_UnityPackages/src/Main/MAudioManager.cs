/*
 * A lazily created singleton that persists across scenes. It owns two child objects, each with one
 * AudioSource: a looping one for background music and one for sound effects. Each play call swaps
 * the clip on its source, so a new effect or track cuts off the one before it.
 */
using System;
using UnityEngine;

namespace Main
{
    public class MAudioManager : MonoBehaviour
    {
        private static MAudioManager _instance;

        private const String InstanceObjName = "MAudioManager";

        private GameObject _bgmAudioObj;
        private GameObject _soundEffectObj;

        public static MAudioManager GetInstance()
        {
            if (_instance == null)
            {
                var obj = new GameObject(InstanceObjName);
                obj.AddComponent<MAudioManager>();
                DontDestroyOnLoad(obj);
                // _instance must be set before Init, because Init configures the child objects
                // through it.
                _instance = obj.GetComponent<MAudioManager>();
                Init();
            }

            return _instance;
        }

        private static void Init()
        {
            _instance._bgmAudioObj = new GameObject("BgmObject");
            _instance._soundEffectObj = new GameObject("SoundEffectObject");

            var trans = _instance.transform;

            // The children are parented under the manager so they persist across scenes with it.
            _instance._bgmAudioObj.transform.parent = trans;
            AudioSource bgm = _instance._bgmAudioObj.AddComponent<AudioSource>();
            bgm.playOnAwake = false;
            // This is only the initial volume; each play call overwrites it with its vol argument.
            bgm.volume = 0.5f;
            bgm.loop = true;

            _instance._soundEffectObj.transform.parent = trans;
            AudioSource effect = _instance._soundEffectObj.AddComponent<AudioSource>();
            effect.playOnAwake = false;
            effect.volume = 0.5f;
        }

        /// <summary>
        /// A null clip is ignored and whatever is playing carries on.
        /// </summary>
        public void PlaySoundEffect(AudioClip audioClip, float vol = 0.2f)
        {
            if (audioClip == null)
            {
                return;
            }

            AudioSource audioSource = _soundEffectObj.GetComponent<AudioSource>();
            audioSource.clip = audioClip;
            audioSource.volume = vol;
            audioSource.Play();
        }

        public void StopSourceEffect()
        {
            AudioSource audioSource = _soundEffectObj.GetComponent<AudioSource>();
            audioSource.clip = null;
            audioSource.Stop();
        }

        public void StopBgm()
        {
            AudioSource audioSource = _bgmAudioObj.GetComponent<AudioSource>();
            audioSource.clip = null;
            audioSource.Stop();
        }

        public void PlayBgm(AudioClip audioClip, float vol = 0.2f)
        {
            if (audioClip == null)
            {
                return;
            }

            AudioSource audioSource = _bgmAudioObj.GetComponent<AudioSource>();
            audioSource.clip = audioClip;
            audioSource.volume = vol;
            audioSource.Play();
        }
    }
}
