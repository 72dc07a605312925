// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient on a background task.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient s_Client = new HttpClient();
        private byte[] m_Bytes = Array.Empty<byte>();
        private string m_Error;
        private volatile bool m_IsDone;

        public WWW(string url)
        {
            Task.Run(() => Fetch(() => s_Client.GetAsync(url)));
        }

        public WWW(string url, WWWForm form)
        {
            Task.Run(() => Fetch(() => s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields))));
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public string error
        {
            get { return m_IsDone ? m_Error : null; }
        }

        /// <summary>
        /// Only the body as UTF-8 text is exposed; Unity's WWW also offers bytes, texture and
        /// responseHeaders.
        /// </summary>
        public string text
        {
            get { return m_IsDone ? System.Text.Encoding.UTF8.GetString(m_Bytes) : string.Empty; }
        }

        public override bool keepWaiting
        {
            get { return !m_IsDone; }
        }

        private async Task Fetch(Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                using (var response = await send())
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.InnerException?.Message ?? e.Message;
            }
            m_IsDone = true;
        }
    }
}
