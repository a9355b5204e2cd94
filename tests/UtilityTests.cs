/*
 * Runs the gameplay and loading scenes on the test engine, advancing simulated time, to check
 * three helper behaviours: the chase camera's eased follow, the timed activator's delayed actions
 * and the timed destructor's delayed destroy. Objects are found by name in the engine's object
 * list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using Xunit;

public class UtilityTests
{
    static GameObject Named(string name) => Engine.objects.Find(g => g.name == name);

    [Fact]
    public void ChaseCameraEasesBehindAndAboveTheTargetAndLooksAtIt()
    {
        GameScreenTests.Open("GamePlay");
        var bus = Object.FindObjectOfType<Fuel_Manager>().transform;
        var camera = Object.FindObjectOfType<SmoothFollow>().transform;
        bus.rotation = Quaternion.Euler(0f, 90f, 0f);
        Engine.Frame();
        // After one frame the yaw has eased only part of the way: 90 * 3 / 30 gives 9 degrees of
        // the 90-degree turn.
        Assert.Equal(90f * 3f / 30f, camera.eulerAngles.y, 0);
        Engine.Run(5f);
        Assert.Equal(-10f, camera.position.x, 1);
        Assert.Equal(5f, camera.position.y, 1);
        Assert.Equal(0f, camera.position.z, 1);
        Assert.Equal(90f, camera.eulerAngles.y, 1);
        // From 5 above and 10 behind, the pitch needed to look at the target is atan(5 / 10),
        // which is 26.57 degrees.
        Assert.Equal(26.57f, camera.eulerAngles.x, 1);
        Object.Destroy(bus.gameObject);
        camera.position = new Vector3(1f, 2f, 3f);
        Engine.Frame();
        // With the target destroyed, the camera stops following and stays where it was placed.
        Assert.Equal(new Vector3(1f, 2f, 3f), camera.position);
    }

    [Fact]
    public void TimedActivatorActsOnEachEntryAfterItsDelay()
    {
        GameScreenTests.Open("GamePlay");
        Engine.Run(1.5f);
        Assert.False(Named("signOn").activeSelf);
        Assert.True(Named("signOff").activeSelf);
        Engine.Run(1f);
        Assert.True(Named("signOn").activeSelf);
        Assert.False(Named("signOff").activeSelf);
        Assert.NotNull(Named("signGone"));
        Engine.Run(1f);
        Assert.Null(Named("signGone"));

        // ReloadLevel, set before the scene's first frame wakes the activator.
        SceneManager.LoadScene("Loading");
        Object.FindObjectOfType<TimedObjectActivator>().entries.entries[0].action = TimedObjectActivator.Action.ReloadLevel;
        var before = Named("GameManager");
        Engine.Run(2.5f);
        // Assert.False relies on Unity's bool conversion, which is false for a destroyed object,
        // so the old GameManager went away when the level reloaded.
        Assert.False(before);
        Assert.NotNull(Named("GameManager"));
        Assert.Equal("Loading", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void TimedDestructorDestroysItsObjectAfterTheTimeOutAndKeepsDetachedChildren()
    {
        GameScreenTests.Open("GamePlay");
        var smoke = Named("smoke");
        Engine.Run(3.5f);
        Assert.True(smoke);
        Engine.Run(1f);
        Assert.False(smoke);
        Assert.True(Named("spark"));
        // The spark child is no longer parented, so it outlives the smoke object.
        Assert.Null(Named("spark").transform.parent);
    }
}
