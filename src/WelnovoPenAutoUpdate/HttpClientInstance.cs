/*
 * Lazily creates one HttpClient shared by all downloads, using a lock with a second null check so
 * that concurrent first calls still create only one.
 */
using System;
using System.Net.Http;

namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// HttpClient 应用实例
    /// </summary>
    public sealed class HttpClientInstance
    {
        /// <summary>
        /// HttpClient实例
        /// </summary>
        private static HttpClient httpClient;

        /// <summary>
        /// 对象锁
        /// </summary>
        private static readonly object lockObject = new object();

        /// <summary>
        /// 获取HttpClient实例
        /// </summary>
        public static HttpClient GetInstance()
        {
            if (httpClient == null)
            {
                lock (lockObject)
                {
                    if (httpClient == null)
                    {
                        // This 20-minute timeout is what FileFactory sees as TaskCanceledException
                        // and reports as UserCancel.
                        httpClient = new HttpClient() { Timeout = TimeSpan.FromMinutes(20) };
                    }
                }
            }
            return httpClient;
        }
    }
}
