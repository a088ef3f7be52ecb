using System;
using System.Collections.Generic;
using System.Threading;
using log4net;

/// <summary>
/// Runs queued actions one after the other on a thread of its own, from Start until Stop.
/// </summary>
internal sealed class ActionQueueWorker
{
    private static readonly ILog log = LogManager.GetLogger(typeof(ActionQueueWorker));

    private readonly Queue<Action> queue = new Queue<Action>();

    private bool running;

    private Thread thread;

    internal void Enqueue(Action action)
    {
        lock (queue)
        {
            queue.Enqueue(action);
            Monitor.Pulse(queue);
        }
    }

    internal void Start()
    {
        lock (queue)
        {
            if (running)
            {
                return;
            }
            running = true;
            thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }
    }

    internal void Stop()
    {
        lock (queue)
        {
            running = false;
            Monitor.PulseAll(queue);
        }
    }

    private void Run()
    {
        while (true)
        {
            Action action;
            lock (queue)
            {
                while (running && thread == Thread.CurrentThread && queue.Count == 0)
                {
                    Monitor.Wait(queue);
                }
                if (!running || thread != Thread.CurrentThread)
                {
                    return;
                }
                action = queue.Dequeue();
            }
            try
            {
                action();
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }
    }
}
