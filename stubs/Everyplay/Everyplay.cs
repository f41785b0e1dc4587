// Stand-in for the Everyplay SDK (not the SDK itself): it keeps the recording state and logs.
public static class Everyplay
{
    static bool recording;
    static bool hasRecording;

    public static bool IsSupported()
    {
        // Always true here; the Everyplay SDK reports whether the device supports recording.
        return true;
    }

    public static bool IsRecording()
    {
        return recording;
    }

    public static void StartRecording()
    {
        recording = true;
        UnityEngine.Debug.Log("Everyplay: recording started");
    }

    public static void StopRecording()
    {
        if (recording)
        {
            recording = false;
            hasRecording = true;
            UnityEngine.Debug.Log("Everyplay: recording stopped");
        }
    }

    public static void PlayLastRecording()
    {
        UnityEngine.Debug.Log(hasRecording ? "Everyplay: playing the last recording" : "Everyplay: no recording");
    }

    public static void Show()
    {
        UnityEngine.Debug.Log("Everyplay: shown");
        if (hasRecording)
        {
            PlayLastRecording();
        }
    }
}
