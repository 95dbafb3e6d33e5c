/*
 * Synchronizes a networked object's position. The writing side sends its transform position on
 * each serialization. The reading side records each received position with its arrival time and
 * estimates an average speed from up to 100 recent samples. It then glides the object to the
 * newest position at that speed, and each new sample cancels the glide still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VMSync : Photon.MonoBehaviour, IPunObservable
{
    /// <summary>
    /// Kept in step with receivedTimestampsArray: index k of both lists describes the same received
    /// sample.
    /// </summary>
    List<Vector3> receivedPositionsArray = new List<Vector3>();
    List<float> receivedTimestampsArray = new List<float>();

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // Only the position is written, matching the single ReceiveNext the reading side
            // performs per call.
            stream.SendNext(this.transform.position);
        }
        else
        {
            //If the list already holds 100 entries, remove the oldest one first (FIFO).
            if (receivedPositionsArray.Count == 100)
            {
                receivedPositionsArray.RemoveAt(0);
                receivedTimestampsArray.RemoveAt(0);
            }
            receivedPositionsArray.Add((Vector3)stream.ReceiveNext());
            receivedTimestampsArray.Add(Time.time);

            // A single sample has no earlier one to measure a speed against, so no glide starts
            // until the second sample arrives.
            if (receivedPositionsArray.Count == 1)
                return;

            float averageSpeed = 0;
            int intervals = 0;
            int i = 0;
            for (i = 0; i <= receivedPositionsArray.Count - 1; i++)
            {
                // Two samples that arrived in the same frame have no spacing, so no speed.
                if (i == 0 || receivedTimestampsArray[i] == receivedTimestampsArray[i - 1])
                    continue;
                else
                {
                    // Speed between consecutive samples is distance over the gap in arrival times;
                    // for example, 0.5 units over 0.1 s gives 5 units per second.
                    float pointSpeed = Vector3.Distance(receivedPositionsArray[i], receivedPositionsArray[i-1]) / (receivedTimestampsArray[i] - receivedTimestampsArray[i - 1]);
                    intervals++;
                    // Incremental mean: with speeds 2 then 4 the value goes 2, then (2 * 1 + 4) /
                    // 2 = 3, the same as averaging the whole set.
                    averageSpeed = (averageSpeed * (intervals - 1) + pointSpeed) / intervals;
                }
            }

            StopAllCoroutines();
            // After the loop i equals Count, so i - 1 is the newest sample. Stopping all
            // coroutines first leaves only one glide moving the transform.
            StartCoroutine(InterpolateThis(receivedPositionsArray[i - 1], averageSpeed));
        }
    }

    public IEnumerator InterpolateThis(Vector3 endPos, float averageSpeed)
    {
        Debug.Log("a speed : " + averageSpeed);

        Vector3 startPos = this.transform.position;

        float dist = Vector3.Distance(endPos, startPos);
        float time = dist / averageSpeed;
        // Caps each glide at 0.125 s: 1 unit at speed 10 gives 0.1 s, while a long distance at low
        // speed still finishes within 0.125 s.
        time = Mathf.Clamp(time, 0, 0.125f);

        Debug.Log("time : " + time);

        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            this.transform.position = Vector3.Lerp(startPos, endPos, (elapsedTime / time));
            elapsedTime += 0.025f;
            yield return new WaitForSecondsRealtime(0.025f);
        }
        // Snaps exactly to the target, since the last lerp step uses a fraction below 1.
        this.transform.position = endPos;
    }
}
