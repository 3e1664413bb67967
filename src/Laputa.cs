/*
 * Turns JSON text messages from a WebSocket client, each with "action", "data" and "url" fields,
 * into a static DataPassed event. Messages whose own action is "url" or "jumpfile" are forwarded
 * as they arrive. Every other kind is driven by the static action field, which must be set before
 * the message comes in and is cleared once that message is handled. For "jump", "a", "b" and "bb",
 * data is read as seconds and passed on as a clock string.
 */
using System;
using WebSocketSharp;
using WebSocketSharp.Server;
using System.IO;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WindowsInput;
using WindowsInput.Native;

namespace JumpVideo
{
    public class Laputa : WebSocketBehavior
    {

        /// <summary>
        /// Static, so one pending command is shared by every session on the server, and whichever
        /// message arrives next consumes it.
        /// </summary>
        public static string  action = "" ;
        
        public class MyEventArgs : System.EventArgs
        {
            public string Action { get; }
            public string Data { get; }
            public string Url { get; set; }
            public MyEventArgs( string action,  string data ,string url)
            {
                Action = action;
                Data = data;
                Url = url;
            }
        }

        /// <summary>
        /// Static, so subscribers hear from every session; the sender is the session instance that
        /// raised it.
        /// </summary>
        public static event EventHandler<MyEventArgs> DataPassed;
        protected virtual void OnDataPassed(MyEventArgs e)
        {
            DataPassed?.Invoke(this, e);
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            JObject obj = JObject.Parse(e.Data);
            obj["url"] = obj["url"].ToString().Replace(@"file:///", "");
            if(obj["action"].ToString() == "url")
            {
                 OnDataPassed(new MyEventArgs( "url" , obj["data"].ToString() , obj["url"].ToString()   ));
            }
            // Each check below is independent, so a "url" or "jumpfile" message still consumes any
            // pending action.
            if (action == "jump")
            {
                
                // If data is not a number, no event is raised, but the pending action is still
                // cleared below.
                if (double.TryParse(obj["data"].ToString(), out double seconds))
                {
                   
     

                   
                    // For example, 75.5 seconds becomes "00:01:15.500"; whole days are not shown,
                    // so 90000 seconds gives "01:00:00.000".
                    string str = TimeSpan.FromSeconds(seconds).ToString("hh\\:mm\\:ss\\.fff");
                    OnDataPassed(new MyEventArgs( action , str ,obj["url"].ToString()   ));

                }
                action = "";
            }
            if (obj["action"].ToString() == "jumpfile")
            {
                OnDataPassed(new MyEventArgs( "jumpfile" , obj["data"].ToString() ,obj["url"].ToString()  ));
            }
            // Snapshot, edit and OCR pass data through unchanged.
            if (action == "snapshots")
            {
                OnDataPassed(new MyEventArgs( action, obj["data"].ToString(), obj["url"].ToString()));

                action = "";
            }
            if (action == "edit")
            {
                OnDataPassed(new MyEventArgs( action,obj["data"].ToString(),obj["url"].ToString()   ));
                action = "";
            }
            if (action == "ocr")
            {
                OnDataPassed(new MyEventArgs(action, obj["data"].ToString() , obj["url"].ToString()));
                action = "";
            }
            // Same seconds-to-clock conversion as "jump".
            if(action == "a")
            {
                if (double.TryParse(obj["data"].ToString(), out double seconds))
                {
                   
           
                    
                    string str = TimeSpan.FromSeconds(seconds).ToString("hh\\:mm\\:ss\\.fff");
                    OnDataPassed(new MyEventArgs(action, str ,obj["url"].ToString()));

                }
                action = "";
            }
            if(action == "b")
            {
                if (double.TryParse(obj["data"].ToString(), out double seconds))
                {
                    
                    
                    string str = TimeSpan.FromSeconds(seconds).ToString("hh\\:mm\\:ss\\.fff");
                    OnDataPassed(new MyEventArgs( action,str ,obj["url"].ToString()));

                }
                action = "";
            }
            if (action == "bb")
            {
                if (double.TryParse(obj["data"].ToString(), out double seconds))
                {
                    
                    
                    string str = TimeSpan.FromSeconds(seconds).ToString("hh\\:mm\\:ss\\.fff");
                    OnDataPassed(new MyEventArgs( action,str ,obj["url"].ToString()));

                }
                action = "";
            }

        }

        /// <summary>
        /// Opening, closing and errors take no action and leave the pending action as it is.
        /// </summary>
        protected override void OnOpen()
        {
            

        }


        protected override void OnClose(CloseEventArgs e)
        {

        }
        protected override void OnError(WebSocketSharp.ErrorEventArgs e)
        {
        }
    }
}
