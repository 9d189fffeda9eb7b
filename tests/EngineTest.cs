using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Gives each test a fresh engine and its own persistent data folder.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            Host.Reset();
            Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "escape-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Host.PersistentDataPath);
        }

        public void Dispose()
        {
            Host.Reset();
            Directory.Delete(Host.PersistentDataPath, true);
        }
    }
}
