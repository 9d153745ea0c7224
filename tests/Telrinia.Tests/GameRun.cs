using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telrinia.Tests
{
    /// <summary>
    /// A data folder of its own (TELRINIA_DATA_DIR) that lives as long as the test.
    /// </summary>
    public sealed class DataDir : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, so no two tests share a folder.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telrinia-test-" + Guid.NewGuid().ToString("N"));

        public DataDir()
        {
            Directory.CreateDirectory(Path);
        }

        public void Dispose()
        {
            // Only IOException is swallowed; other failures to delete still reach the test.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Runs a static method of this test assembly as one app start: the game's assembly and this one are loaded
    /// afresh, so every static singleton of the game starts anew, and the data folder is the given one.
    /// </summary>
    public static class GameRun
    {
        private sealed class AppStart : AssemblyLoadContext
        {
            private static readonly string Dir = System.IO.Path.GetDirectoryName(typeof(GameRun).Assembly.Location);

            public AppStart() : base("telrinia-app-start") { }

            protected override Assembly Load(AssemblyName name)
            {
                // Only these three are loaded anew. Null hands every other name to the default
                // context, so framework and xUnit types stay shared and assertion failures are
                // still recognised.
                if (name.Name == "Telrinia" || name.Name == "example" || name.Name == typeof(GameRun).Assembly.GetName().Name)
                    return LoadFromAssemblyPath(System.IO.Path.Combine(Dir, name.Name + ".dll"));
                return null;
            }
        }

        public static void Start(DataDir dataDir, Action scenario)
        {
            // A delegate with a target (an instance or a closure) would carry state from the old
            // load; only the method's name is looked up again.
            if (scenario.Target != null) throw new ArgumentException("the scenario must be a static method");
            System.Environment.SetEnvironmentVariable("TELRINIA_DATA_DIR", dataDir.Path);
            // The room sleeps from 01:00 to 06:00 local time: the phone's clock is set to a time zone where it is midday.
            var hoursToMidday = 12 - DateTime.UtcNow.Hour;
            System.Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (hoursToMidday > 0 ? "-" : "+") + Math.Abs(hoursToMidday));
            // TimeZoneInfo caches the local zone; clearing it makes the next read take the new TZ.
            TimeZoneInfo.ClearCachedData();
            var method = scenario.Method;
            var context = new AppStart();
            // The test assembly's own references to Telrinia and example resolve through Load
            // above, so they get the fresh copies.
            var assembly = context.LoadFromAssemblyName(typeof(GameRun).Assembly.GetName());
            // The same random draws every run (enemy spawns, places), so no test rests on luck.
            context.LoadFromAssemblyName(new AssemblyName("Telrinia")).GetType("UnityEngine.Random", true)
                .GetMethod("InitState").Invoke(null, new object[] { 20 });
            // The type must come from the fresh assembly; invoking scenario.Method itself would
            // run the default context's copy with its old statics.
            var type = assembly.GetType(method.DeclaringType.FullName, true);
            try
            {
                // Only a parameterless static method of that name is found; any other gives null
                // here and a NullReferenceException.
                type.GetMethod(method.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                    .Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the inner exception with its own stack, so the test reports the failed
                // assertion, not TargetInvocationException.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
