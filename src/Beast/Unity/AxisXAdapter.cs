/*
 * Resizes the attached orthographic camera so that a fixed design width fills the screen width.
 * The resize runs once: in Awake, or in Start when startupMode is Start.
 */
using System;
using UnityEngine;

namespace Beast.Unity
{
    public class AxisXAdapter : MonoBehaviour
    {
        [SerializeField]
        private StartupAdapterMode startupMode = StartupAdapterMode.None;
        [SerializeField]
        private float designWidth = 7.5f;
        [SerializeField]
        private float designHeight = 13.34f;
        private void Awake()
        {
            if (StartupAdapterMode.Start != this.startupMode) this.Startup();
        }
        private void Start()
        {
            if (StartupAdapterMode.Start == this.startupMode) this.Startup();
        }

        protected void Startup()
        {
            // Both known modes perform the same resize; any other value throws.
            if (StartupAdapterMode.None == this.startupMode)
                this.ResizeCamera();
            else if (StartupAdapterMode.Start == this.startupMode)
                this.ResizeCamera();
            else
                throw new System.Exception("StartupAdapterMode Error");
        }

        private void ResizeCamera()
        {
            Camera camera = GetComponent<Camera>();
            // Visible world width, i.e. twice the current size times the aspect ratio, so the
            // result depends on the camera's size at the moment of the call.
            float realWidth = 2 * camera.orthographicSize * Screen.width / Screen.height;
            float realHeight = designHeight / 2;
            // Example: size 6.67 on a 1080×2340 screen gives realWidth 6.157 and realHeight 6.67,
            // so the new size is 6.67 × 7.5 / 6.157 ≈ 8.125.
            camera.orthographicSize = realHeight * (designWidth / realWidth);
        }
    }
}
