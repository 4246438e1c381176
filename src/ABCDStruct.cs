/*
 * Groups four unsigned 32-bit values, A through D, into one assembly-internal value type.
 */
using System;
using ChartboostSDK;
using UnityEngine.SocialPlatforms;
using Boomlagoon.JSON;
using System.Security.Cryptography;
using UnityEngine;

internal struct ABCDStruct
{
    public UInt32 A;
    public UInt32 B;
    public UInt32 C;
    public UInt32 D;
}
