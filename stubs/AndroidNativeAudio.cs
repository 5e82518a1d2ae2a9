// Stand-in for the Android Native Audio plug-in (AndroidNativeAudio): no device, it keeps the
// loaded files by id and the streams that play until they are stopped.
using System.Collections.Generic;
using System.Linq;

public static class AndroidNativeAudio
{
    public static List<string> files = new List<string>();
    public static Dictionary<int, int> streams = new Dictionary<int, int>();
    static int maxStreams, lastStream;

    public static void makePool(int maxStreams)
    {
        AndroidNativeAudio.maxStreams = maxStreams;
    }

    public static int load(string audioFile, bool usePersistentDataPath)
    {
        files.Add(audioFile);
        return files.Count - 1;
    }

    // With the pool full, the oldest stream is stopped to make room.
    public static int play(int fileID, float leftVolume, float rightVolume, int priority, int loop, float rate)
    {
        if (streams.Count >= maxStreams) streams.Remove(streams.Keys.Min());
        streams[++lastStream] = fileID;
        return lastStream;
    }

    public static void stop(int streamID)
    {
        streams.Remove(streamID);
    }
}
