/*
 * Captures the whole screen as PNG bytes once the current frame has finished rendering, then
 * passes them to the callback. The capture runs as a coroutine on the singleton's object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Beast.Unity
{
  public class Screenshot : MonoSingleton<Screenshot>
  {
    public Screenshot() { }

    public void Excute(Action<byte[]> callback)
    {
      StartCoroutine(TakeScreenshot(callback));
    }


    IEnumerator TakeScreenshot(Action<byte[]> callback)
    {
      // ReadPixels copies the active render target, so it waits until the frame is complete.
      yield return new WaitForEndOfFrame();

      int width = Screen.width;

      int height = Screen.height;

      // RGB24 stores no alpha channel, so the PNG is opaque.
      Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

      tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
      tex.Apply();

      byte[] screenshot = tex.EncodeToPNG();
      callback(screenshot);
    }
  }
}
