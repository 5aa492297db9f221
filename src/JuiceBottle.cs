using System;
using UnityEngine;
using UnityEngine.UI;
using WFrame;

/// <summary>
/// A bottle of juice: its water takes the juice colour, and it pours with a particle.
/// </summary>
public class JuiceBottle : MonoBehaviour
{
    public Image water;
    public ParticleSystem particleWater;

    public void UpdateWaterColor(Color color)
    {
        water.color = color;
    }

    public void OnShowParticleWater(Action callback)
    {
        particleWater.Play();
        ActionKit.RunDelay(() =>
        {
            if (callback != null) callback();
        }, particleWater.duration);
    }
}
