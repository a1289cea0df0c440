using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts on an empty scene at time zero, with script exceptions thrown to the test.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected SceneTest()
        {
            Application.WriteLogToConsole = false;
            Host.ThrowScriptExceptions = true;
            Host.Reset();
        }

        public virtual void Dispose()
        {
            Host.Reset();
            Host.FrameTime = 1f / 30f;
            Host.RequestWait = 10f;
        }
    }
}
