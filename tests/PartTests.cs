using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class PartTests
{
    [Fact]
    public void AesRoundTripGivesTheTextBack()
    {
        string cipher = NpAesController.EncryptRJ256("uuid-1234 ユーザー");
        Assert.NotEqual("uuid-1234 ユーザー", cipher);
        Assert.Equal("uuid-1234 ユーザー", NpAesController.DecryptRJ256(cipher));
    }

    [Fact]
    public void AesWithAnotherKeyDoesNotGiveTheTextBack()
    {
        byte[] plain = Encoding.UTF8.GetBytes("master data that only this key opens");
        byte[] cipher = NpAesController.EncryptRJ256BytesPrivate(plain, "valvador_ABCDEFGHvalvador_ABCDEF");
        Assert.Equal(plain, NpAesController.DecryptRJ256BytesPrivate(cipher, "valvador_ABCDEFGHvalvador_ABCDEF").Take(plain.Length));
        byte[] wrong = NpAesController.DecryptRJ256BytesPrivate(cipher, "valvador_ZZZZZZZZvalvador_ZZZZZZ");
        Assert.True(wrong == null || !wrong.Take(plain.Length).SequenceEqual(plain));
    }

    [Fact]
    public void EachEasingCurveStartsEndsAndBendsToItsSide()
    {
        var curves = typeof(ICpEase).Assembly.GetTypes().Where(t => t.Name.StartsWith("CpEase") && typeof(ICpEase).IsAssignableFrom(t)).ToList();
        Assert.Equal(36, curves.Count);
        foreach (Type t in curves)
        {
            var ease = (ICpEase)Activator.CreateInstance(t);
            // From 3, by 4, over 2 seconds.
            Assert.True(Math.Abs(ease.DoEasing(0f, 2f, 3f, 4f, null) - 3f) < 0.01f, t.Name + " start");
            Assert.True(Math.Abs(ease.DoEasing(2f, 2f, 3f, 4f, null) - 7f) < 0.01f, t.Name + " end");
            float middle = ease.DoEasing(1f, 2f, 3f, 4f, null);
            if (t.Name.EndsWith("InOut") || t.Name.EndsWith("OutIn") || t.Name == "CpEaseLinear")
            {
                Assert.True(Math.Abs(middle - 5f) < 0.01f, t.Name + " middle " + middle);
            }
            else if (t.Name.EndsWith("In"))
            {
                Assert.True(middle < 4.5f, t.Name + " middle " + middle);
            }
            else
            {
                Assert.True(middle > 5.5f, t.Name + " middle " + middle);
            }
        }
    }

    [Fact]
    public void TweenMovesOverFramesAndEndsOnItsTarget()
    {
        EngineHost.Reset();
        var go = new GameObject("widget");
        go.transform.localPosition = new Vector3(2f, 5f, 0f);
        AlviVoTween tween = go.AddComponent<AlviVoTween>();
        tween.Ease = new CpEaseCubicOut();
        tween.Tween = new AlviVoTweenMoveXTo { IsLocal = true, End = 12f };
        tween.DurationTime = 0.5f;
        tween.Play();

        EngineHost.Step(0.1f);
        EngineHost.Step(0.1f);
        float x = go.transform.localPosition.x;
        Assert.True(x > 2f && x < 12f, "midway " + x);
        Assert.Equal(CpTweenStatus.Running, tween.Status);
        for (int i = 0; i < 6; i++)
        {
            EngineHost.Step(0.1f);
        }
        Assert.Equal(12f, go.transform.localPosition.x, 3);
        Assert.Equal(5f, go.transform.localPosition.y, 3);
        Assert.Equal(CpTweenStatus.Stopping, tween.Status);
    }
}
