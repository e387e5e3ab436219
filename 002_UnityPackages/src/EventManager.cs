/*
 * Routes game events from senders to subscribed callbacks. It keeps two maps from event id to a
 * multicast delegate: one for handlers that stay registered and one for handlers that fire a
 * single time. SendEvent first calls the lasting handlers, then drops the one-time entry and calls
 * its handlers. Any exception thrown by a handler is rethrown wrapped with the event
 * id, and the handlers after it are not called.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityPackages.Business.CmNetwork;

public class EventManager : SingleTon<EventManager>
{
    Dictionary<EventID, EventCallBack> callback_dic = new Dictionary<EventID, EventCallBack>();
    Dictionary<EventID, EventCallBack> callback_execute_once_dic = new Dictionary<EventID, EventCallBack>();

    public void RegisterEvent(EventID _event, EventCallBack _func, bool _execute_once = false)
    {
        var dic = _execute_once ? callback_execute_once_dic : callback_dic;
        if (dic.ContainsKey(_event))
        {
            // Removing before adding means re-registering the same delegate leaves one copy, so it
            // is not called twice per event.
            dic[_event] -= _func;
            dic[_event] += _func;
        }
        else
        {
            dic.Add(_event, _func);
        }
    }

    public void UnregisterEvent(EventID _event, EventCallBack _func, bool _execute_once = false)
    {
        var dic = _execute_once ? callback_execute_once_dic : callback_dic;
        if (dic.ContainsKey(_event))
        {
            dic[_event] -= _func;
            // Once the last handler is removed the delegate is null, so the key goes too, and
            // _notify never invokes a null entry.
            if (dic[_event] == null)
            {
                dic.Remove(_event);
            }
        }
    }

    public void SendEvent(EventID _event, EventParams _param = null)
    {
       _notify(_event, _param);
    }

    private void _notify(EventID _event, EventParams _param)
    {
        try
        {
            if (callback_dic.ContainsKey(_event))
            {
                callback_dic[_event](_param);
            }
            if (callback_execute_once_dic.ContainsKey(_event))
            {
                var once = callback_execute_once_dic[_event];
                // The removal comes before the call, so a one-time handler may register the next one.
                callback_execute_once_dic.Remove(_event);
                once(_param);
            }
        }
        catch (Exception e)
        {
            // The new exception carries the event id and the original message and stack trace as
            // text.
            throw new Exception(string.Format("Excute Event CallBack Error: {0},{1}\n{2}", _event.ToString(), e.Message, e.StackTrace));
        }
    }

    class EventInfo
    {
        public EventID eventId;
        public EventParams param;
        public EventInfo(EventID _event, EventParams _param)
        {
            this.eventId = _event;
            this.param = _param;
        }
    }
}

public class EventParams
{

}
