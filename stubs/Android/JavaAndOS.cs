// Stands in for Mono.Android's Java.Lang, Java.Lang.Reflect, Java.Util, Android.OS, Android.Runtime,
// Android.Util and Android.Resource: the Java object bridge, the process, bundles, the main looper and
// the display metrics of one device, with only the members the Android head calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Java.Lang
{
    /// <summary>
    /// The root of every Java object. Its class is the object's own .NET type.
    /// </summary>
    public class Object
    {
        public Class Class => new Class(GetType());
    }

    /// <summary>
    /// The class of a Java object, whose methods are found by their Java names.
    /// </summary>
    public sealed class Class : Object
    {
        private readonly Type _type;

        internal Class(Type type)
        {
            _type = type;
        }

        /// <summary>
        /// Finds a method by its Java name: a method of that name, or as .NET binds it, GetToken for
        /// getToken, or the getter of the property Token.
        /// </summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            var method = _type.GetMethod(name, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes)
                ?? _type.GetMethod(char.ToUpperInvariant(name[0]) + name.Substring(1), BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes)
                ?? _type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => "get" + p.Name == name)?.GetMethod;
            if (method == null)
            {
                throw new MissingMethodException(_type.FullName, name);
            }

            return new Reflect.Method(method);
        }
    }

    /// <summary>
    /// A Java string handed back to .NET code.
    /// </summary>
    public sealed class String : Object
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public override string ToString() => _value;
    }
}

namespace Java.Lang.Reflect
{
    /// <summary>
    /// A method found through <see cref="Java.Lang.Class.GetMethod"/>.
    /// </summary>
    public sealed class Method : Java.Lang.Object
    {
        private readonly MethodInfo _method;

        internal Method(MethodInfo method)
        {
            _method = method;
        }

        /// <summary>
        /// Calls the method on the receiver. Strings come back as Java strings, as they do from Java.
        /// </summary>
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            var result = _method.Invoke(receiver, args);
            return result as Java.Lang.Object ?? (result == null ? null : new Java.Lang.String(result.ToString()));
        }
    }
}

namespace Java.Util
{
    /// <summary>
    /// A language and country. The device's default follows the culture the process starts with.
    /// </summary>
    public sealed class Locale : Java.Lang.Object
    {
        private static Locale _default;

        public Locale(string language, string country)
        {
            Language = language ?? string.Empty;
            Country = country ?? string.Empty;
        }

        public static Locale Default
        {
            get
            {
                if (_default == null)
                {
                    var parts = CultureInfo.CurrentUICulture.Name.Split('-');
                    _default = new Locale(parts[0], parts.Length > 1 ? parts[parts.Length - 1] : string.Empty);
                }

                return _default;
            }
            set => _default = value;
        }

        public string Language { get; }

        public string Country { get; }

        /// <summary>
        /// Java's form, such as "de_DE", or the language alone when there is no country.
        /// </summary>
        public override string ToString() => Country.Length == 0 ? Language : Language + "_" + Country;
    }
}

namespace Android
{
    /// <summary>
    /// The framework's own resource ids.
    /// </summary>
    public static class Resource
    {
        public static class Drawable
        {
            public const int IcMenuMyLocation = 17301575;
        }

        public static class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.Runtime
{
    /// <summary>
    /// Marks a parameter whose Java int values were bound as an enum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Util
{
    /// <summary>
    /// The display of the device: a 1080 x 2160 pixel screen at density 3 unless a host sets other values.
    /// </summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 3f;

        public float ScaledDensity { get; set; } = 3f;

        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 2160;
    }
}

namespace Android.OS
{
    /// <summary>
    /// A map of string keys to values, as activities, intents and meta-data carry them.
    /// </summary>
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public string GetString(string key) => _values.TryGetValue(key, out var value) ? value as string : null;

        public void PutString(string key, string value) => _values[key] = value;

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public ICollection<string> KeySet() => _values.Keys.ToList();
    }

    /// <summary>
    /// A token that identifies a window to the system.
    /// </summary>
    public interface IBinder
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    /// <summary>
    /// The app's process. Killing it is written to the console; the host process goes on.
    /// </summary>
    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;

        public static void KillProcess(int pid)
        {
            Console.WriteLine($"Process {pid} killed");
        }
    }

    /// <summary>
    /// The app's main thread: one thread that runs posted work in order, as Android's main looper does.
    /// Work that throws is written to the console and the looper goes on.
    /// </summary>
    internal static class MainLooper
    {
        private static readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private static readonly Lazy<Thread> _thread = new Lazy<Thread>(StartThread);

        public static bool IsCurrentThread => _thread.IsValueCreated && Thread.CurrentThread == _thread.Value;

        public static void Post(Action action)
        {
            _ = _thread.Value;
            _queue.Add(action);
        }

        /// <summary>
        /// Runs the work on the main thread and waits for it; what it throws is thrown to the caller.
        /// </summary>
        public static void RunAndWait(Action action)
        {
            ThrowIfCurrentThread();
            ExceptionDispatchInfo failure = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        failure = ExceptionDispatchInfo.Capture(ex);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }

            failure?.Throw();
        }

        /// <summary>
        /// Waits until the queue is empty, including work that queued work posts in turn.
        /// </summary>
        public static void WaitForIdle()
        {
            do
            {
                RunAndWait(() => { });
            }
            while (_queue.Count > 0);
        }

        private static void ThrowIfCurrentThread()
        {
            if (IsCurrentThread)
            {
                throw new InvalidOperationException("This method can not be called from the main application thread");
            }
        }

        private static Thread StartThread()
        {
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext());
                foreach (var action in _queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Main thread: {ex}");
                    }
                }
            })
            {
                IsBackground = true,
                Name = "main"
            };
            thread.Start();
            return thread;
        }

        /// <summary>
        /// Sends awaited continuations that start on the main thread back to it.
        /// </summary>
        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLooper.Post(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
