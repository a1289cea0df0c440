/*
 * Exercises the shared utilities one at a time: the binary serializer, the encryption and Base64
 * helpers, the zipper, Bezier sampling with its easing curves, the expression tree, the object
 * spawn pool with its self-recycling component, and the frame-driven task manager with its wait
 * and group tasks. Each test builds its inputs directly and checks exact results, several of them
 * by frame counts pumped through Host.
 */
using System.Collections.Generic;
using System.Text;
using GalriVo;
using GalriVo.Inverse;
using GalriVo.Utility.Math;
using TELVOZO.ExpressionParser;
using UnityEngine;
using Xunit;
using Serializer = GalriVo.Utility.Serializer;

namespace Game.Tests
{
    /// <summary>The utilities.</summary>
    public class UtilityTests : SceneTest
    {
        [Fact]
        public void SerializerRoundTripsAProjectContract()
        {
            var reply = new ReplyTeamSchema { MainTeam = 1, TeamNumber = 2 };
            var team = new TeamSchema();
            team.MemberList.Add(new TeamMemberSchema { GUID = 7, UsedAbilityIndex = 1 });
            reply.TeamList.Add(team);

            // A full round trip checks nested lists as well as plain fields: the team inside the
            // reply and the member inside the team come back with their values.
            ReplyTeamSchema back = Serializer.Deserialize<ReplyTeamSchema>(Serializer.Serialize(reply));

            Assert.Equal(1, back.MainTeam);
            Assert.Equal(2, back.TeamNumber);
            Assert.Equal(7UL, back.TeamList[0].MemberList[0].GUID);
            Assert.Equal(1, back.TeamList[0].MemberList[0].UsedAbilityIndex);
        }

        [Fact]
        public void SerializerReportsUnreadableBytesToTheCallback()
        {
            string error = null;
            // Undecodable input does not throw: the result is null and the error text goes to the
            // callback.
            ReplyTeamSchema back = Serializer.Deserialize<ReplyTeamSchema>(new byte[] { 0xFF, 0xFF, 0xFF }, e => error = e);
            Assert.Null(back);
            Assert.False(string.IsNullOrEmpty(error));
        }

        [Fact]
        public void EncryptionRestoresTextAndBytes()
        {
            byte[] key = Encoding.ASCII.GetBytes("12345678");
            byte[] iv = Encoding.ASCII.GetBytes("87654321");

            byte[] secret = EncryptUtil.encrypt("abcdefg", "12345678", "87654321");
            Assert.NotEqual("abcdefg", Encoding.UTF8.GetString(secret));
            // The same key and IV text must be given for both directions.
            Assert.Equal("abcdefg", EncryptUtil.decrypt(secret, "12345678", "87654321"));

            string text = Base64Plus.ToBase64Encrypted("player data", key, iv);
            Assert.Equal("player data", Base64Plus.FromBase64Encrypted(text, key, iv));

            byte[] data = { 0, 1, 2, 250, 251 };
            string packed = Base64Plus.ToBase64Encrypted(data, key, iv);
            // The byte overload hands its result back through an out parameter rather than a
            // return value.
            Base64Plus.FromBase64Encrypted(packed, key, iv, out byte[] restored);
            Assert.Equal(data, restored);
            Assert.Equal("hello", Base64Plus.FromBase64(Base64Plus.ToBase64("hello")));
        }

        [Fact]
        public void ZipperCompressesAndRestores()
        {
            string text = new string('a', 5000) + "end";
            byte[] zipped = Zipper.ZipString(text);
            // 5003 characters made almost entirely of one repeated letter must shrink below 200
            // bytes and come back unchanged.
            Assert.True(zipped.Length < 200);
            Assert.Equal(text, Zipper.UnzipString(zipped));
        }

        [Fact]
        public void BezierPathFollowsItsCurveType()
        {
            var path = new BezierPath();
            path.AddControlPoint(new Vector3(0f, 0f, 0f));
            path.AddControlPoint(new Vector3(1f, 2f, 0f));
            path.AddControlPoint(new Vector3(2f, 0f, 0f));

            // Three points form a quadratic curve: at t = 0.5 the weights are 0.25, 0.5 and 0.25,
            // giving (0 + 0.5 + 0.5, 0 + 1 + 0) = (1, 1).
            Assert.Equal(new Vector3(1f, 1f, 0f), path.SampleBezierPoint(0.5f));
            Assert.Equal(new Vector3(2f, 0f, 0f), path.SampleBezierPoint(1f));

            path.AnimateCurve = AnimateCurveType.ANIMATION_CURVE_EASEIN;
            // Under ease-in the expected point is the curve at t = 0.25 (0.5 squared): 0.375 +
            // 0.125 = 0.5 across and 0.75 up.
            Assert.Equal(new Vector3(0.5f, 0.75f, 0f), path.SampleBezierPoint(0.5f));

            path.AnimateCurve = AnimateCurveType.ANIMATION_CURVE_EASEINOUT;
            // Easing still maps t = 1 to the last control point.
            Assert.Equal(new Vector3(2f, 0f, 0f), path.SampleBezierPoint(1f));

            path.Flush();
            path.AddControlPoint(new Vector3(3f, 3f, 3f));
            // After Flush only one point remains, and every t is expected to return it.
            Assert.Equal(new Vector3(3f, 3f, 3f), path.SampleBezierPoint(0.3f));
        }

        [Fact]
        public void ExpressionEvaluatesFromItsNodes()
        {
            var x = new Parameter("x");
            // 2 + x * 3 - 2^3 + 1/4
            IValue expression = new OperationSum(new Number(2), new OperationProduct(x, new Number(3)),
                new OperationNegate(new OperationPower(new Number(2), new Number(3))), new OperationReciprocal(new Number(4)));

            x.Value = 4;
            // With x = 4: 2 + 12 − 8 + 0.25 = 6.25; with x = 0 the product term drops out, giving
            // 2 − 8 + 0.25 = −5.75.
            Assert.Equal(6.25, expression.Value);
            x.Value = 0;
            Assert.Equal(-5.75, expression.Value);

            var max = new CustomFunction("max", p => System.Math.Max(p[0], p[1]), new Number(3), x);
            Assert.Equal(3, max.Value);
            // The function's text form lists its arguments, with the parameter written by its name
            // and index.
            Assert.Equal("max( 3, x[0] )", max.ToString());
            // An empty parameter list evaluates to 0.
            Assert.Equal(0, new MultiParameterList().Value);
        }

        [Fact]
        public void SpawnPoolSpawnsRecyclesAndReuses()
        {
            const string path = "Prefabs/Effects/HitEffect";
            ObjectSpawnPoolManager pool = ObjectSpawnPoolManager.Instance;

            GameObject first = pool.SpawnObject(path, new Vector3(1f, 2f, 0f), Quaternion.identity);
            Assert.Equal("HitEffect(Clone)", first.name);
            Assert.Equal(new Vector3(1f, 2f, 0f), first.transform.position);

            Assert.True(pool.RecycleObject(first));
            Assert.False(first.activeSelf);
            // A recycled object is switched off and kept under a holder named after its prefab,
            // which is itself a child of the pool manager.
            Assert.Equal("HitEffect", first.transform.parent.name);
            Assert.Same(pool.transform, first.transform.parent.parent);

            GameObject second = pool.SpawnObject(path, new Vector3(5f, 0f, 0f), Quaternion.identity);
            Assert.Same(first, second);
            Assert.True(second.activeSelf);
            // Reuse hands back the very same object, switched on again, taken out of the holder
            // and moved to the new position.
            Assert.Null(second.transform.parent);
            Assert.Equal(new Vector3(5f, 0f, 0f), second.transform.position);

            // While the first object is out, a further spawn of the same path has to create a new
            // one.
            Assert.NotSame(first, pool.SpawnObject(path));
            // An object the pool never made is refused.
            Assert.False(pool.RecycleObject(new GameObject("Stranger")));
        }

        [Fact]
        public void RecyclableObjectGoesBackToThePoolWhenItsTimeIsUp()
        {
            var template = new GameObject("Spark");
            template.AddComponent<RecyclableObjectComponent>();

            GameObject spark = ObjectSpawnPoolManager.Instance.SpawnObject(template);
            Host.Frames(20);
            Assert.True(spark.activeSelf);
            Host.Frames(20);
            // The object's lifetime falls between 20 and 40 frames at the test frame time; when it
            // runs out the object switches itself off and goes back to the pool.
            Assert.False(spark.activeSelf);

            Assert.Same(spark, ObjectSpawnPoolManager.Instance.SpawnObject(template));
            Host.Frames(20);
            // The reused object's time starts again, so it is still active 20 frames after its
            // second spawn.
            Assert.True(spark.activeSelf);
        }

        [Fact]
        public void TaskManagerStartsOneTaskAFrameAndEndsThemWhenDone()
        {
            var tasks = new GameObject("Tasks").AddComponent<TaskBasedManager>();
            var log = new List<string>();
            bool slowDone = false;
            tasks.AddTask(new ActionTask(p => log.Add("slow"), () => slowDone, null));
            tasks.AddTask(new SimpleActionTask(p => log.Add((string)p), "quick"));
            var wait = new WaitForTask(p => log.Add((string)p), "after slow");
            tasks.AddTask(wait);
            // The wait task waits on a separate ActionTask that is never added to the manager but
            // reads the same flag, so it is released once slowDone is true.
            wait.WaitFor(new ActionTask(null, () => slowDone, null));

            Host.Frame();
            // The first frame starts only the first task, even though the slow one does not end
            // there.
            Assert.Equal(new[] { "slow" }, log);
            Host.Frames(5);
            // The quick task runs within the next five frames while the slow one is still open, so
            // an unfinished task does not block the queue.
            Assert.Equal(new[] { "slow", "quick" }, log);

            slowDone = true;
            Host.Frames(2);
            Assert.Equal(new[] { "slow", "quick", "after slow" }, log);
        }

        [Fact]
        public void TaskGroupRunsItsTasksInTurn()
        {
            var tasks = new GameObject("Tasks").AddComponent<TaskBasedManager>();
            var log = new List<string>();
            var group = new TaskGroup();
            var one = new SimpleActionTask(p => log.Add("one"), null);
            Assert.True(group.AddTask(one));
            // A task already in the group and a null task are both refused, so the group holds
            // three tasks.
            Assert.False(group.AddTask(one));
            Assert.False(group.AddTask(null));
            group.AddTask(new SimpleActionTask(p => log.Add("two"), null));
            bool threeDone = false;
            group.AddTask(new ActionTask(p => log.Add("three"), () => threeDone, null));
            tasks.AddTask(group);
            var after = new WaitForTask(p => log.Add("after group"), null);
            after.WaitFor(group);
            tasks.AddTask(after);

            Host.Frame();
            Assert.Equal(new[] { "one" }, log);
            Host.Frame();
            Host.Frame();
            // The group starts its tasks in turn: "one" on the first frame and "two" within the
            // next two.
            Assert.Equal(new[] { "one", "two" }, log);
            Host.Frames(3);
            Assert.Equal(new[] { "one", "two", "three" }, log);
            // The group is done when its last task is, not when that task starts.
            Host.Frames(5);
            Assert.Equal(new[] { "one", "two", "three" }, log);
            threeDone = true;
            Host.Frames(3);
            // The wait on the group ends within three frames of the last task finishing.
            Assert.Equal(new[] { "one", "two", "three", "after group" }, log);
        }
    }
}
