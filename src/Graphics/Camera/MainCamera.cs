/*
 * Drives the main game camera. It registers itself as the ICamera service, forwards FOV, position,
 * rotation and shake requests to the tweener and shake components set in the inspector, and fits
 * its viewport to a centered 16:9 area. Start sets the viewport once, and Update rebuilds it only
 * when the screen size differs from the size stored at the last rebuild. OnPreCull clears color
 * and depth to black before each cull.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using ObnoZo.Tween;
using ObnoZo.Time;
using ObnoZo.Graphics.Locator;

namespace ObnoZo.Graphics.Camera
{
    class MainCamera : PausableBehaviour, ICamera
    {
        [SerializeField]
        UnityEngine.Camera    m_Camera;
        [SerializeField]
        GameObject            m_LocatorBinderObject;
        [SerializeField]
        FovTweener            m_FovTweener;
        [SerializeField]
        PositionTweener       m_PositionTweener;
        [SerializeField]
        RotationTweener       m_RotationTweener;
        [SerializeField]
        ShakeController       m_ShakeController;
        const float           c_TargetAspectRatio = 16f / 9f;
        int                 m_CurrentWidth  = 0;
        int                 m_CurrentHeight = 0;
        public ILocatorBinder LocatorBinder { get; private set; }

        void Awake()
        {
            // AddTo ties the registration to this component, so it is disposed when the GameObject
            // is destroyed.
            ServiceLocator.Register<ICamera>( this ).AddTo( this );
            this.Subscribe( m_FovTweener );
            this.Subscribe( m_PositionTweener );
            this.Subscribe( m_RotationTweener );
            this.Subscribe( m_ShakeController );
            // GetComponent gives null when that object has no ILocatorBinder, which leaves
            // LocatorBinder null.
            LocatorBinder = m_LocatorBinderObject.GetComponent<ILocatorBinder>();
        }

        public Vector3 WorldToScreenPoint( Vector3 worldPosition ) =>
            m_Camera.WorldToScreenPoint( worldPosition );

        public UniTask ChangeFov( float nextFov, float animationDuration = 0f, float animationDelay = 0f, CancellationToken cancellationToken = default ) =>
            m_FovTweener.StartTransition( nextFov, animationDuration, animationDelay, isExit:false, cancellationToken );

        public UniTask ChangePosition( Vector3 nextPosition, float animationDuration = 0f, float animationDelay = 0f, CancellationToken cancellationToken = default ) =>
            m_PositionTweener.StartTransition( nextPosition, isGlobal:true, animationDuration, animationDelay, isExit:false, cancellationToken );

        public UniTask ChangeRotation( Quaternion nextRotation, float animationDuration = 0f, float animationDelay = 0f, CancellationToken cancellationToken = default ) =>
            m_RotationTweener.StartTransition( nextRotation, isGlobal:true, animationDuration, animationDelay, isExit:false, cancellationToken );

        public void StartShake( float amplitude ) =>
            m_ShakeController.StartShake( amplitude );

        public void StopShake()
        {
            m_ShakeController.StopShake();
        }

        void Start()
        {
            RefreshCameraViewport();
        }

        void Update()
        {
            if( UnityEngine.Screen.width != m_CurrentWidth ||
               UnityEngine.Screen.height != m_CurrentHeight )
            {
                RefreshCameraViewport();
            }
        }

        private void OnPreCull()
        {
            GL.Clear( true, true, Color.black );
        }

        void RefreshCameraViewport()
        {
            m_CurrentWidth  = UnityEngine.Screen.width;
            m_CurrentHeight = UnityEngine.Screen.height;
            // This is the screen aspect divided by 16:9. For 1920x1200 it is 1.6 / 1.778 = 0.9,
            // which is below 1. The viewport then keeps full width, uses 90% of the height and is
            // centered with y = 0.05, leaving bars above and below.
            var ratio = ( float )m_CurrentWidth / m_CurrentHeight / c_TargetAspectRatio;

            if( ratio < 1f )
            {
                var rect   = m_Camera.rect;
                rect.width  = 1f;
                rect.height = ratio;
                rect.x      = 0;
                rect.y      = ( 1f - ratio ) / 2f;
                m_Camera.rect = rect;
            }
            else
            {
                // Wider screens, and screens at exactly 16:9, take this branch. For 2560x1080 the
                // ratio is 1.333, so the width is 0.75 and x is 0.125, leaving equal bars at the
                // sides.
                var ratioInverted   = 1f / ratio;
                var rect            = m_Camera.rect;
                rect.width          = ratioInverted;
                rect.height         = 1f;
                rect.x              = ( 1f - ratioInverted ) / 2f;
                rect.y              = 0;
                m_Camera.rect       = rect;
            }
        }
    }
}
