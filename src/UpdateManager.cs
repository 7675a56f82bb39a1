/*
 * Initialize makes the single instance and subscribes it to the download event once. Each request
 * joins the queue as {url, file}; only a request that finds no worker running starts one on
 * Task.Run, and that worker drains the queue, writing each file under the data path. A file stays
 * queued until it is written or its failure logged, so IsDownFinish turns true only after the last
 * one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using GameEvent;

/// <summary>
/// 资源更新: fetches the files raised by EventConst.ADD_DOWNLOAD_FILE, one at a time on a worker
/// thread, into Util.DataPath. Finished when its queue is empty.
/// </summary>
public class UpdateManager
{
    static UpdateManager s_instance;
    static readonly HttpClient s_http = new HttpClient();

    readonly Queue<string[]> m_queue = new Queue<string[]>();
    bool m_isLoading;

    public static UpdateManager Initialize()
    {
        if (s_instance == null)
        {
            s_instance = new UpdateManager();
            EventDispatcher.AddEventListener<string, string>(EventConst.ADD_DOWNLOAD_FILE, s_instance.AddDownloadFile);
        }
        return s_instance;
    }

    public bool IsDownFinish()
    {
        lock (m_queue)
            return m_queue.Count == 0;
    }

    void AddDownloadFile(string url, string file)
    {
        lock (m_queue)
        {
            m_queue.Enqueue(new string[] { url, file });
            if (m_isLoading)
                return;
            m_isLoading = true;
        }
        // Read on the calling thread, as Unity's Application properties belong to the main thread.
        string dataPath = Util.DataPath;
        Task.Run(() => DownloadAll(dataPath));
    }

    async Task DownloadAll(string dataPath)
    {
        while (true)
        {
            string[] item;
            lock (m_queue)
            {
                if (m_queue.Count == 0)
                {
                    // Cleared under the same lock as the empty check, so a request enqueued
                    // afterwards sees no worker and starts one.
                    m_isLoading = false;
                    return;
                }
                // Peek, not Dequeue: the file still counts as pending while it downloads.
                item = m_queue.Peek();
            }
            try
            {
                byte[] bytes = await s_http.GetByteArrayAsync(item[0] + item[1]);
                string path = Path.Combine(dataPath, item[1]);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, bytes);
            }
            catch (Exception e)
            {
                Debug.LogError("下载失败 " + item[0] + item[1] + ": " + e.Message);
            }
            lock (m_queue)
                m_queue.Dequeue();
        }
    }
}
