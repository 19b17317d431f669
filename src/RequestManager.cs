/*
 * Runs path requests one at a time. RequestPath queues a request and starts it only when none is
 * running, and PathFinding works on it. FinishedProcessing then hands the result to that request's
 * callback and starts the next, in arrival order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues path requests and has PathFinding work on one at a time.
/// </summary>
public class RequestManager : MonoBehaviour
{
    private readonly Queue<PathRequest> requests = new();
    private PathRequest currentRequest;
    private bool isProcessing;
    private PathFinding pathFinding;
    private static RequestManager instance;

    private struct PathRequest
    {
        public Vector3 start;
        public Vector3 end;
        public Action<Vector3[], bool> callback;
    }

    private void Awake()
    {
        instance = this;
        pathFinding = GetComponent<PathFinding>();
    }

    public static void RequestPath(Vector3 start, Vector3 end, Action<Vector3[], bool> callback)
    {
        instance.requests.Enqueue(new PathRequest { start = start, end = end, callback = callback });
        instance.ProcessNext();
    }

    public void FinishedProcessing(Vector3[] waypoints, bool success)
    {
        // The callback runs before isProcessing is cleared, so a request made inside it waits in
        // the queue; queued requests wait until PathFinding calls this for the current one.
        currentRequest.callback(waypoints, success);
        isProcessing = false;
        ProcessNext();
    }

    private void ProcessNext()
    {
        if (isProcessing || requests.Count == 0)
            return;

        currentRequest = requests.Dequeue();
        isProcessing = true;
        pathFinding.StartPath(currentRequest.start, currentRequest.end);
    }
}
