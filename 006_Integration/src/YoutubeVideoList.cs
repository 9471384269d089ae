/*
 * Stores a list of saved videos as a Base64 string using BinaryFormatter. AddVideo copies a
 * YoutubeVideoData into a YoutubeVideoIDName entry, and Serialize writes the whole list object.
 * Deserialize reverses this through a binder that resolves only the list type, the entry type and
 * the generic List type. Each entry controls its own stored fields through ISerializable, which
 * lets entries written without a provider value still load.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.IO;

[Serializable]
public class YoutubeVideoList
{
    List<YoutubeVideoIDName> list = new List<YoutubeVideoIDName>();

    public void AddVideo(YoutubeVideoData video)
    {
        // The provider enum is stored as its int value, so YOUTUBE, VIMEO and LINK become 0, 1 and
        // 2.
        var newVideo = new YoutubeVideoIDName(video.id, video.title, video.videoURL, (int) video.provider);
        list.Add(newVideo);
    }

    public string Serialize()
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, this);
        // Base64 turns the binary stream into text that can be kept in a string field.
        return Convert.ToBase64String(ms.ToArray());
    }

    public static YoutubeVideoList Deserialize(string str)
    {
        byte[] bytes = Convert.FromBase64String(str);
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new YoutubeVideoListSerializationBinder();
        MemoryStream ms = new MemoryStream(bytes);
        ms.Seek(0, SeekOrigin.Begin);
        return (YoutubeVideoList) bf.Deserialize(ms);
    }

    public YoutubeVideoIDName[] GetListInArray()
    {
        return list.ToArray();
    }

    private sealed class YoutubeVideoListSerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(YoutubeVideoList).FullName)
                return typeof(YoutubeVideoList);
            if (typeName == typeof(YoutubeVideoIDName).FullName)
                return typeof(YoutubeVideoIDName);
            // Any type name beginning with the open generic List name,
            // System.Collections.Generic.List`1, is resolved to a list of entries whatever its
            // element type.
            if (typeName.StartsWith(typeof(List<>).FullName))
                return typeof(List<YoutubeVideoIDName>);
            // Any other type named in the stream aborts deserialization.
            throw new SerializationException("Unexpected type: " + typeName);
        }
    }
}

/// <summary>
/// Serializable class for youtube id and video name.
/// </summary>
[Serializable]
public class YoutubeVideoIDName : ISerializable
{
    public string id;
    public string videoName;
    public string videoUrl;
    public int videoProvider = 0;

    public YoutubeVideoIDName(string newID, string newName, string vidUrl, int provider)
    {
        id = newID;
        videoName = newName;
        videoUrl = vidUrl;
        videoProvider = provider;
    }

    public YoutubeVideoIDName(SerializationInfo info, StreamingContext context)
    {
        // A failure reading id, name or url is swallowed, leaving that field and the ones after it
        // unset.
        try
        {

            id = (string) info.GetValue("id", typeof(string));
            videoName = (string) info.GetValue("videoName", typeof(string));
            videoUrl = (string) info.GetValue("videoUrl", typeof(string));
            try
            {
                // This value is missing from entries saved without a provider, and such entries
                // default to 0, the YOUTUBE value.
                videoProvider = (int) info.GetValue("provider", typeof(int));
            }
            catch
            {
                videoProvider = 0;
            }
        }
        catch
        {
        }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("id", id);
        info.AddValue("videoName", videoName);
        info.AddValue("videoUrl", videoUrl);
        // These key names must match the ones the deserialization constructor reads.
        info.AddValue("provider", videoProvider);
    }

    public byte[] Serialize()
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, this);
        byte[] result = ms.ToArray();
        ms.Close();
        return result;
    }

    public static YoutubeVideoIDName Deserialize(byte[] bytes)
    {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new YoutubeVideoIDNameSerializationBinder();

        MemoryStream ms = new MemoryStream(bytes);
        ms.Seek(0, SeekOrigin.Begin);
        return (YoutubeVideoIDName) bf.Deserialize(ms);
    }

    private sealed class YoutubeVideoIDNameSerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Resolves every type name in the stream to this class.
            return typeof(YoutubeVideoIDName);
        }
    }
}
