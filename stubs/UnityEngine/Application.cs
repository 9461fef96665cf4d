// Stand-in for the Unity engine: application, JSON, log, attributes and yield instructions.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Boiler");

        // Settable here, so that tests write to a folder of their own.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity's persistentDataPath has no setter.
            set => dataPath = value;
        }

        public static event Action quitting;

        /// <summary>
        /// Here Quit only raises quitting and returns. Unity's Quit also closes the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    // Public fields, as the engine's serializer writes them.
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }
}
