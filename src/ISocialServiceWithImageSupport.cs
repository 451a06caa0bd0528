/*
 * A social service that can also post text together with an image.
 */
using System;
using UnityEngine;

public interface ISocialServiceWithImageSupport : ISocialService
{
    void PostTextWithImage(string text, Texture2D image, Action<ISN_Result> callback);
}
