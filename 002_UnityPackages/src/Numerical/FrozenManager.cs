/*
 * Runs a timed cooldown ("frozen" state) and tells registered watchers when it starts, ticks and
 * ends. A StartTime event from EventManager sets a 600-second count, stores it and the frozen flag
 * in PrefsUtils, and starts a coroutine that ticks once per second. When the local count runs out,
 * or the app regains focus while the stored flag is still set, the server is asked for the
 * remaining interval; the reply either restarts the countdown or ends the cooldown. An EndTime
 * event, an unreachable network or a non-positive interval all end it through FinishFrozen, which
 * clears the stored flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Application.Net;
using Common.System.Base.Data;
using UnityEngine;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.CmModel;
using UnityPackages.Business.CmNetwork;

namespace Numerical {
    public class FrozenManager :MonoBehaviour {
        
        /// <summary>
        /// Server reply to the cooldown request. Interval becomes the remaining countdown in
        /// seconds, and today_last_time is written to prefs before the interval is checked.
        /// </summary>
        private class FrozenData : BaseResultBean {
            public int Interval { get; set; }
            public int today_last_time { get; set; }
        }
        
        public delegate void OnFrozenStart();

        public delegate void OnFrozenTimeChanged(int leftTime);

        public delegate void OnFrozenFinish();

        /// <summary>
        /// Watcher lists. Each Register method adds a delegate only if an equal one (same method
        /// and target) is not already there, so registering twice still gives one call per
        /// notification.
        /// </summary>
        private readonly List<OnFrozenStart> _startWatcher;
        private readonly List<OnFrozenFinish> _finishWatcher;
        private readonly List<OnFrozenTimeChanged> _leftTimeWatcher;

        private const int SECOND_PER_MINUTE = 60;

        /// <summary>
        /// Remaining seconds. LocalCountDown lowers it once per second and copies it into prefs on
        /// every change.
        /// </summary>
        private int _leftTime;
        /// <summary>
        /// The running countdown enumerator, kept so that StopCoroutine halts this exact instance.
        /// </summary>
        private IEnumerator _countDown;

        private static FrozenManager INSTANCE;

        private FrozenManager() {
            _startWatcher = new List<OnFrozenStart>();
            _finishWatcher = new List<OnFrozenFinish>();
            _leftTimeWatcher = new List<OnFrozenTimeChanged>();
        }

        /// <summary>
        /// Lazily creates a GameObject that survives scene loads and adds the component to it.
        /// Unity then calls Start, which subscribes to the events and runs the first frozen check,
        /// so nothing is watched before that first frame.
        /// </summary>
        public static FrozenManager GetInstance() {
            if (INSTANCE == null) {
                GameObject target = new GameObject("FrozenManager");
                DontDestroyOnLoad(target);
                INSTANCE = target.AddComponent<FrozenManager>();
            }

            return INSTANCE;
        }

        public void RegisterFrozenStart(OnFrozenStart start) {
            if (_startWatcher.Contains(start)) {
                return;
            }
            
            _startWatcher.Add(start);
        }

        public void RegisterLeftTimeChanged(OnFrozenTimeChanged timeChanged) {
            if (_leftTimeWatcher.Contains(timeChanged)) {
                return;
            }
            
            _leftTimeWatcher.Add(timeChanged);
        }

        public void RegisterFrozenFinish(OnFrozenFinish finish) {
            if (_finishWatcher.Contains(finish)) {
                return;
            }
            
            _finishWatcher.Add(finish);
        }

        public void UnRegisterFrozenStart(OnFrozenStart start) {
            if (!_startWatcher.Contains(start)) {
                return;
            }
            
            _startWatcher.Remove(start);
        }

        public void UnRegisterLeftTimeChanged(OnFrozenTimeChanged timeChanged) {
            if (!_leftTimeWatcher.Contains(timeChanged)) {
                return;
            }
            
            _leftTimeWatcher.Remove(timeChanged);
        }

        public void UnRegisterFrozenFinish(OnFrozenFinish finish) {
            if (!_finishWatcher.Contains(finish)) {
                return;
            }
            
            _finishWatcher.Remove(finish);
        }

        /// <summary>
        /// StartTime handler. It sets 600 one-second ticks (ten minutes), stores the time and the
        /// frozen flag, notifies the start watchers and then begins the countdown. The event
        /// parameter is not read.
        /// </summary>
        private void StartFrozen(EventParams param) {
            _leftTime = 600;
            PrefsUtils.SetFrozenLeftTime(_leftTime);
            PrefsUtils.SetFrozen(true);
            notifyFrozenStart();
            StartLocalCountDown();
        }

        /// <summary>
        /// Only the stored frozen flag leads to a server query. The stored left time is not read
        /// back, so a resumed cooldown always takes its length from the server.
        /// </summary>
        private void CheckFrozen() {
            if (!PrefsUtils.IsFrozen()) {
                return;
            }

            GetServerLeftTime();
        }

        private void Start() {
            CheckFrozen();
            SingleTon<EventManager>.Instance.RegisterEvent(EventID.StartTime, StartFrozen, false); 
            SingleTon<EventManager>.Instance.RegisterEvent(EventID.EndTime, FinishFrozen, false);
        }

        /// <summary>
        /// Losing focus halts the coroutine, so no time is counted while away. Regaining focus asks
        /// the server again instead of resuming the local count.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus) {
            if (hasFocus) {
                CheckFrozen();
            }
            else {
                StopLocalCountDown();
            }
        }

        /// <summary>
        /// Example: with _leftTime 3, it waits three seconds, notifying 2, 1 and 0, then asks the
        /// server whether the cooldown is really over.
        /// </summary>
        private IEnumerator LocalCountDown() {
            while (_leftTime > 0) {
                yield return new WaitForSeconds(1);
                _leftTime--;
                PrefsUtils.SetFrozenLeftTime(_leftTime);
                notifyTimeChanged(_leftTime);
            }
            
            OnLocalCountDownFinish();
        }

        /// <summary>
        /// Stopping the old coroutine first keeps a single countdown lowering _leftTime.
        /// </summary>
        private void StartLocalCountDown() {
            StopLocalCountDown();
            _countDown = LocalCountDown();
            StartCoroutine(_countDown);
        }

        private void StopLocalCountDown() {
            if (_countDown == null) {
                return;
            }
            
            StopCoroutine(_countDown);
        }

        private void OnLocalCountDownFinish() {
            GetServerLeftTime();
        }

        /// <summary>
        /// With no network the cooldown ends at once instead of waiting for a reply. Otherwise the
        /// reply arrives in OnGetResult.
        /// </summary>
        private void GetServerLeftTime() {
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                FinishFrozen(null);
                return;
            }
            
            Action<FrozenData> action = OnGetResult;
            SingleTon<BusinessSDK>.Instance.RequestServerHelper()
                .PostRequest(NetworkImp.TYPE_REQUEST_BUSINESS, "https://service.example/1/api/cool_time",
                    HttpCommonParams.CreateCustomParamaters(), action);
        }

        /// <summary>
        /// A null reply returns and leaves all state as it is. An Interval of 0 or less ends the
        /// cooldown; a positive one, such as 120, restarts the local countdown from 120 seconds.
        /// </summary>
        private void OnGetResult(FrozenData data) {
            if (data == null) {
                return;
            }
            
            PrefsUtils.SetCurrentDayLastWatchTimes(data.today_last_time);
            _leftTime = data.Interval;
            if (_leftTime <= 0) {
                FinishFrozen(null);
                return;
            }

            StartLocalCountDown();
        }

        /// <summary>
        /// Also reached from the EndTime event. It clears the upgrading and frozen flags, so
        /// CheckFrozen stops querying the server, and then notifies the finish watchers.
        /// </summary>
        private void FinishFrozen(EventParams eventParams) {
            StopLocalCountDown();
            PrefsUtils.SetIsUpgrading(false);
            PrefsUtils.SetFrozen(false);
            notifyFrozenFinish();
        }

        private void notifyTimeChanged(int leftTime) {
            foreach (OnFrozenTimeChanged watcher in _leftTimeWatcher) {
                watcher(leftTime);
            }
        }

        private void notifyFrozenStart() {
            foreach (OnFrozenStart watcher in _startWatcher) {
                watcher();
            }
        }

        private void notifyFrozenFinish() {
            foreach (OnFrozenFinish watcher in _finishWatcher) {
                watcher();
            }
        }
    }
}
