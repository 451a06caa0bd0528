/*
 * PostText posts text and reports back through a callback that receives an ISN_Result.
 */
using System;

public interface ISocialService
{
    void PostText(string text, Action<ISN_Result> callback);
}
