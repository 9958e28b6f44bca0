/*
 * xUnit tests that build small scenes inside Engine.Build, advance the clock with Engine.Step and
 * Engine.Run, and check the camera follow, camera shake, pain fade, rotator and animation-trigger
 * scripts against traced positions, angles and alpha values.
 */
using UnityEngine;
using Xunit;

public class CameraTests : Scene
{
    /// <summary>
    /// Creates the named object and its one component inside Engine.Build, then returns the
    /// component so the test can set its fields afterwards.
    /// </summary>
    static T Add<T>(string name) where T : Component, new()
    {
        T component = null;
        Engine.Build(() => component = New(name).AddComponent<T>());
        return component;
    }

    [Fact]
    public void SmoothFollowSettlesBehindTheTargetAtItsPitch()
    {
        // idle gets no target, so the final assertion expects it to stay exactly where the test
        // put it.
        SmoothFollow follow = Add<SmoothFollow>("Camera"), idle = Add<SmoothFollow>("Idle");
        idle.transform.position = new Vector3(1, 2, 3);
        follow.target = New("Target").transform;
        follow.target.position = new Vector3(0, 1, 0);
        follow.target.eulerAngles = new Vector3(0, 90, 0);
        // The expected spot is 10 units behind the target and 5 above the target's y of 1, pitched
        // down 24 degrees. At yaw 90 the target's forward is +x, so behind means x = -10.
        Engine.Run(10);
        Assert.Equal(-10, follow.transform.position.x, 3);
        Assert.Equal(6, follow.transform.position.y, 3);
        Assert.Equal(0, follow.transform.position.z, 3);
        Assert.Equal(24, follow.transform.eulerAngles.x, 3);
        Assert.Equal(90, follow.transform.eulerAngles.y, 3);
        Assert.Equal(new Vector3(1, 2, 3), idle.transform.position);
    }

    [Fact]
    public void CameraShakeStaysNearItsRestAndReturnsExactly()
    {
        Vector3 rest = new Vector3(1, 2, 3);
        CameraShake shake = null;
        Engine.Build(() =>
        {
            shake = New("Camera").AddComponent<CameraShake>();
            shake.transform.position = rest;
            shake.shakeDuration = 0.5f;
        });
        Assert.Equal(shake.transform, shake.camTransform);
        float moved = 0;
        // The expected remainder of 0.5 - 29/60 assumes each step advances one sixtieth of a
        // second, so 29 steps stay inside the half-second shake.
        for (int i = 0; i < 29; i++)
        {
            Engine.Step();
            Assert.InRange(Vector3.Distance(rest, shake.transform.position), 0, shake.shakeAmount);
            moved += Vector3.Distance(rest, shake.transform.position);
        }
        Assert.True(moved > 0);
        Assert.Equal(0.5f - 29 / 60f, shake.shakeDuration, 4);
        // The extra 0.1 s covers the last 1/60 s of shake, after which the camera must be back
        // exactly at rest with the duration clamped to zero.
        Engine.Run(0.1f);
        Assert.Equal(rest, shake.transform.position);
        Assert.Equal(0, shake.shakeDuration);
    }

    [Fact]
    public void PainFadeClearsOverTwoSecondsThenHidesItsObject()
    {
        PainFade fade = Add<PainFade>("Pain");
        GUITexture texture = fade.GetComponent<GUITexture>();
        Assert.Equal(1, texture.color.a);
        // Alpha starts at 1 and falls linearly over two seconds, so after 0.5 s it should be 1 -
        // 0.5 / 2 = 0.75.
        Engine.Run(0.5f);
        Assert.Equal(0.75f, texture.color.a, 3);
        // 0.5 + 1.55 = 2.05 s passes the end of the two-second fade, so by now the texture is
        // cleared and the object is deactivated.
        Engine.Run(1.55f);
        Assert.False(texture.texture);
        Assert.False(fade.gameObject.activeSelf);
    }

    [Fact]
    public void PainFadeWithATextureIsScaledByItsAlphaAndDestroysTheObject()
    {
        PainFade fade = Add<PainFade>("Pain");
        // A one-second fade from half alpha should give 0.5 × (1 - 0.5) = 0.25 after 0.5 s. In
        // total, 1.05 s has passed by the final check, which expects the object to have been
        // destroyed rather than hidden.
        fade.FadeIn(new Color(1, 0, 0, 0.5f), new Texture2D(1, 1), 1);
        Engine.Run(0.5f);
        Assert.Equal(0.25f, fade.GetComponent<GUITexture>().color.a, 3);
        Engine.Run(0.55f);
        Assert.False(fade.gameObject);
    }

    [Fact]
    public void RotatorsTurnTheirSpeedInDegreesEachSecond()
    {
        RotateObject wheel = Add<RotateObject>("Wheel");
        RotatorMovement back = Add<RotatorMovement>("Back"), side = Add<RotatorMovement>("Side");
        back.speed = side.speed = 30;
        side.isBack = false;
        // The wheel's 60 degrees comes from RotateObject's own speed, which this test never sets.
        // back turns about x, while side, with isBack false, turns about y only.
        Engine.Run(1);
        Assert.Equal(60, wheel.transform.localEulerAngles.x, 3);
        Assert.Equal(30, back.transform.localEulerAngles.x, 3);
        Assert.Equal(30, side.transform.localEulerAngles.y, 3);
        Assert.Equal(0, side.transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void ChangeAnimationStateSetsItsTriggerUnlessTheNameIsEmpty()
    {
        Animator sitting = null, idle = null;
        Engine.Build(() =>
        {
            sitting = New("Sitting").AddComponent<Animator>();
            sitting.gameObject.AddComponent<ChangeAnimationState>().boolName = "sit";
            idle = New("Idle").AddComponent<Animator>();
            idle.gameObject.AddComponent<ChangeAnimationState>();
        });
        Engine.Step();
        Assert.True(sitting.GetBool("sit"));
        // With an empty name no trigger is set, so the empty key reads back as false.
        Assert.False(idle.GetBool(""));
    }
}
