/*
 * Drives the match camera through one CameraStateVO shared with the tilt, zoom, drag, bounds,
 * focus, shake and follow-curve components on the same GameObject. Init stores the map size and
 * enables managed updates. PostInit then builds the starting state from shotCamera, initialises
 * each component, computes the map bounds and applies the zoom. Each ManagedOrderedUpdate runs the
 * components in a fixed order against the state, and the zoom component pushes the result to
 * shotCamera through ApplyState. Input callbacks send drags, tilts and pinches to the components
 * unless the view is locked. Helper methods raycast screen and viewport points onto the y = 0
 * ground plane.
 */
using strange.extensions.mediation.impl;
using RalveZa.EntitySelectionSystem;
using UnityEngine;

namespace RalveZa
{
    public class MatchCameraView : View, IManagedOrderUpdatable
    {
        public Camera matchCamera;
        /// <summary>
        /// ApplyState writes its pose and fov to this camera, and the map raycasts and view tests
        /// use it too.
        /// </summary>
        public Camera shotCamera;
        /// <summary>
        /// Moved to the state's focal point at the end of every update.
        /// </summary>
        public Transform focalPoint;
        public EntitySelectionController entitySelectionController;

        [Range(0f,1f)]
        public float initialZoom = 0.5f;

        /// <summary>
        /// Read by IsPositionInFocusArea. A value of 0.8 means viewport x and y must both lie
        /// strictly between 0.2 and 0.8.
        /// </summary>
        [Range(0f, 1f)]
        public float focusAreaPercentage = 0.8f;

        /// <summary>
        /// The shared state. Components read and write it through cameraState, and ApplyState
        /// replaces it.
        /// </summary>
        private CameraStateVO _cameraState;

        [Inject]
        public IMatchGridService gridService { get; set; }

        public Bounds mapBounds { get; private set; }
        
        public bool isLocked { get; set; }

        /// <summary>
        /// Init sets this to true, and nothing in this class sets it back to false.
        /// </summary>
        public bool managedUpdateEnabled { get; protected set; }

        public MatchCameraTiltLogic tiltLogic { get; private set; }

        public MatchCameraZoomLogic zoomLogic { get; private set; }

        public MatchCameraDragLogic dragLogic { get; private set; }

        public MatchCameraSpringToBoundsLogic clampLogic { get; private set; }

        public MatchCameraFocusPositionLogic focusLogic { get; private set; }

        public MatchCameraShakeLogic shakeLogic { get; private set; }

        public MatchCameraFollowCurveLogic followCurveLogic { get; private set; }

        public CameraStateVO cameraState
        {
            get { return _cameraState; }
            set { _cameraState = value; }
        }

        public float zoom
        {
            get { return zoomLogic.currentZoom; }
            set { zoomLogic.currentZoom = value; }
        }

        public bool isBeingDragged
        {
            get { return dragLogic.isDragging; }
        }

        private int mapWidth;
        private int mapHeight;

        private Plane groundPlane;

        private bool initialized = false;

        /// <summary>
        /// Gives a ground plane at y = 0 facing up and a default state, so cameraState is usable
        /// before PostInit.
        /// </summary>
        public MatchCameraView()
        {
            groundPlane = new Plane(Vector3.up, 0f);
            _cameraState = new CameraStateVO();
        }

        /// <summary>
        /// Must run before PostInit, which uses mapWidth and mapHeight for the focal point and the
        /// bounds.
        /// </summary>
        public void Init(int mapWidth, int mapHeight)
        {
            this.mapWidth = mapWidth;
            this.mapHeight = mapHeight;

            managedUpdateEnabled = true;
        }

        public void PostInit()
        {
            // The starting state copies shotCamera's local pose and fov and centres on the map. A
            // 20 by 30 map gives a focal point at tile (10, 15).
            _cameraState = new CameraStateVO()
            {
                position = shotCamera.transform.localPosition,
                rotation = shotCamera.transform.localRotation,
                focalPoint = gridService.TileToWorld(mapWidth * 0.5f, mapHeight * 0.5f),
                zoomPercentage = initialZoom,
                fov = shotCamera.fieldOfView
            };

            // Components are initialised after the state exists. zoomLogic.Init may overwrite
            // zoomPercentage with a saved value through cameraState.
            tiltLogic = GetComponent<MatchCameraTiltLogic>();
            tiltLogic.Init();

            zoomLogic = GetComponent<MatchCameraZoomLogic>();
            zoomLogic.Init();

            dragLogic = GetComponent<MatchCameraDragLogic>();
            dragLogic.Init();

            clampLogic = GetComponent<MatchCameraSpringToBoundsLogic>();
            clampLogic.Init();

            focusLogic = GetComponent<MatchCameraFocusPositionLogic>();
            focusLogic.Init();

            shakeLogic = GetComponent<MatchCameraShakeLogic>();
            shakeLogic.Init();

            followCurveLogic = GetComponent<MatchCameraFollowCurveLogic>();
            followCurveLogic.Init();

            CalculateBounds();

            // Recentres the focal point after every component has initialised. zoomLogic.Apply
            // then derives the position and fov from it and pushes them to shotCamera.
            _cameraState.focalPoint = gridService.TileToWorld(mapWidth * 0.5f, mapHeight * 0.5f);

            zoomLogic.Apply(_cameraState);

            // Until this flag is set, ManagedOrderedUpdate returns straight after disabling
            // shotCamera.
            initialized = true;
        }

        void OnDisable()
        {
            // The null checks cover a disable that happens before PostInit has assigned the
            // components.
            if (focusLogic != null) focusLogic.CancelFocusOnPosition();
            if (followCurveLogic != null) followCurveLogic.StopFollowingCurve();
        }

        public void SetLocked(bool locked)
        {
            Logger.Log(Time.frameCount + "MatchCameraView.SetLocked: " + locked, GameLoggerLevel.CAMERA);
            isLocked = locked;
        }

        public void FocusOnPosition(Vector3 position)
        {
            Logger.Log(Time.frameCount + "MatchCameraView.FocusOnPosition: " + position, GameLoggerLevel.CAMERA);
            // Focusing and curve-following exclude each other: FocusOnPosition stops the curve,
            // and FollowCurve cancels the focus.
            followCurveLogic.StopFollowingCurve();
            focusLogic.FocusOnPosition(position);
        }

        public System.Collections.IEnumerator FocusOnPositionCoroutine(Vector3 position)
        {
            Logger.Log(Time.frameCount + "MatchCameraView.FocusOnPositionCoroutine: " + position, GameLoggerLevel.CAMERA);
            followCurveLogic.StopFollowingCurve();
            yield return StartCoroutine(focusLogic.FocusOnPositionCoroutine(position));
        }

        public void FollowCurve(global::UniformPolyCurve curve, float curvePos)
        {
            Logger.Log(Time.frameCount + "MatchCameraView.FollowCurve: " + curve + " -> u:" + curvePos, GameLoggerLevel.CAMERA);
            focusLogic.CancelFocusOnPosition();
            followCurveLogic.FollowCurve(curve, curvePos);
        }

        public void SetPositionOnMap(Vector3 worldPosition)
        {
            Logger.Log(Time.frameCount + "MatchCameraView.SetPositionOnMap: " + worldPosition, GameLoggerLevel.CAMERA);
            focusLogic.CancelFocusOnPosition();
            followCurveLogic.StopFollowingCurve();
            // Flattens the position to ground level and writes it straight into the state, after
            // cancelling any focus or curve motion.
            worldPosition.y = 0;
            _cameraState.focalPoint = worldPosition;
        }
        
        public void ZoomTo(float zoom)
        {
            Logger.Log(Time.frameCount + " MatchCameraView.ZoomTo: " + zoom, GameLoggerLevel.CAMERA);
            zoomLogic.ZoomTo(zoom);
        }

        public System.Collections.IEnumerator ZoomToCoroutine(float zoom)
        {
            Logger.Log(Time.frameCount + "MatchCameraView.ZoomToCoroutine: " + zoom, GameLoggerLevel.CAMERA);
            yield return StartCoroutine(zoomLogic.ZoomToCoroutine(zoom));
        }

        public void PlayShakeAnim()
        {
            Logger.Log(Time.frameCount + "MatchCameraView.PlayShakeAnim", GameLoggerLevel.CAMERA);
            shakeLogic.ShakeShake();
        }

        public System.Collections.IEnumerator PlayShakeAnimCoroutine()
        {
            Logger.Log(Time.frameCount + "MatchCameraView.PlayShakeAnimCoroutine", GameLoggerLevel.CAMERA);
            yield return StartCoroutine(shakeLogic.ShakeShakeCoroutine());
        }

        public void ManagedOrderedUpdate()
        {
            shotCamera.enabled = false;
            if (!initialized)
                return;
            
            // These flags are read before any Apply runs. If a focus transition or tilt was active
            // at the start of the call, drag is skipped for the whole call, even when it ends
            // during the call.
            bool focusInTransition = focusLogic.isInTransition;
            bool tilting = tiltLogic.isTilting;

            // Tilt and zoom run first, then drag, focus and curve follow. The bounds spring runs
            // after all of them, and shake runs last.
            tiltLogic.Apply(_cameraState);
            zoomLogic.Apply(_cameraState);
            
            if (!focusInTransition && !tilting)
            {
                dragLogic.Apply(_cameraState);
            }
            
            focusLogic.Apply(_cameraState);
            followCurveLogic.Apply(_cameraState);
            clampLogic.Apply(_cameraState);

            // The position is saved before shake and written back after it, so whatever shake
            // writes to the state's position does not remain in the state afterwards.
            var pos = _cameraState.position;
            shakeLogic.Apply(_cameraState);
            _cameraState.position = pos;

            focalPoint.position = _cameraState.focalPoint;
        }

        public void ApplyState(CameraStateVO state)
        {
            // Replaces the shared state and sets shotCamera's local position, rotation and fov.
            // Aperture is not applied here.
            _cameraState = state;

            shotCamera.transform.localPosition = state.position;
            shotCamera.transform.localRotation = state.rotation;
            shotCamera.fieldOfView = state.fov;
        }

        public Point2 MouseToTilePosOnMap()
        {
            // When the ray misses the ground plane, for example because it points away from it,
            // the method returns (-100, -100) instead of a tile.
            Ray ray = shotCamera.ScreenPointToRay(Input.mousePosition);
            float rayDistance;
            if (groundPlane.Raycast(ray, out rayDistance))
            {
                Vector3 point = ray.origin + (ray.direction * rayDistance);
                Point2 tilePos = gridService.WorldToTile(point);
                return tilePos;
            }
            return new Point2(-100, -100);
        }

        public Vector3 ViewportToWorldPosOnMap(float x, float y)
        {
            Ray ray = shotCamera.ViewportPointToRay(new Vector3(x, y, 0));
            float rayDistance;
            if (groundPlane.Raycast(ray, out rayDistance))
            {
                Vector3 point = ray.origin + (ray.direction * rayDistance);
                return point;
            }

            // A miss returns Vector3.zero, which cannot be told apart from a hit at the world
            // origin.
            return Vector3.zero;
        }

        public bool IsPositionInView(Vector3 pos)
        {
            var vp = shotCamera.WorldToViewportPoint(pos);
            // The viewport edges count as outside. Depth (vp.z) is not checked.
            return vp.x > 0f && vp.x < 1f && vp.y > 0f && vp.y < 1f;
        }

        public bool IsPositionInFocusArea(Vector3 pos)
        {
            var vp = shotCamera.WorldToViewportPoint(pos);

            float xPercentage = focusAreaPercentage;
            float yPercentage = focusAreaPercentage;

            // The window is (1 - p, p) on both axes, so any p of 0.5 or less gives an empty range
            // and returns false.
            bool isInFocusArea = vp.x > (1f - xPercentage) && vp.x < xPercentage && vp.y > (1f - yPercentage) && vp.y < yPercentage;
            return isInFocusArea;
        }

        private void CalculateBounds()
        { 
            // The corners come from tiles (0, 0) and (mapWidth, mapHeight), each shifted by -0.5
            // on x and +0.5 on z. The size uses the map dimensions directly with a height of 0.2.
            // A 10 by 10 map gives a bounds 10 wide and 10 deep, centred midway between the
            // shifted corners.
            Vector3 mouseOffset = new Vector3(0.5f, 0f, -0.5f);
            Vector3 min = gridService.TileToWorld(0, 0) - mouseOffset;
            Vector3 max = gridService.TileToWorld(mapWidth, mapHeight) - mouseOffset;
            var center = Vector3.Lerp(min, max, 0.5f); 
            mapBounds = new Bounds(center, new Vector3(mapWidth, 0.2f, mapHeight));
        }

        public void OnDragStart(Vector2 position, Vector2 delta, int touchCount)
        {
            if (isLocked)
                return;
            
            // Any drag start stops curve following. Two touches begin a tilt, one touch begins a
            // drag, and any other count is ignored.
            followCurveLogic.StopFollowingCurve();
            if (touchCount == 2)  // two touches tilt
                tiltLogic.OnDragStart(position, delta);
            else if (touchCount == 1)
                dragLogic.OnDragStart(position, delta); // one touch drags
        }

        public void OnDrag(Vector2 position, Vector2 delta, int touchCount)
        {
            if (isLocked)
                return;
            
            // While tilting, every drag move goes to the tilt whatever the touch count. Otherwise
            // only single-touch moves pan the camera.
            if (tiltLogic.isTilting)
            {
                tiltLogic.OnDrag(position, delta);
            }
            else if (!tiltLogic.isTilting && touchCount == 1)
            {
                dragLogic.OnDrag(position, delta);
            }
        }

        public void OnDragEnded(Vector2 position, Vector2 delta, int touchCount)
        {
            if (isLocked)
                return;
            
            if (tiltLogic.isTilting)
            {
                tiltLogic.OnDragEnd(position, delta);
            }
            else if (!tiltLogic.isTilting && touchCount == 1)
            {
                dragLogic.OnDragEnd(position, delta); 
            }
        }

        public void OnPinchIn(Vector2 position, float delta)
        {
            if (isLocked)
                return;
            
            followCurveLogic.StopFollowingCurve();
            // The sign of delta is flipped, so pinching in and pinching out share OnPinchChanged
            // with opposite directions.
            zoomLogic.OnPinchChanged(position, -delta);
        }

        public void OnPinchOut(Vector2 position, float delta)
        {
            if (isLocked)
                return;
            
            followCurveLogic.StopFollowingCurve();
            zoomLogic.OnPinchChanged(position, delta);
        }

        public void OnPinchEnd(Vector2 position, float delta)
        {
            if (isLocked)
                return;
            
            // OnPinchEnd receives delta unchanged for both pinch directions.
            zoomLogic.OnPinchEnd(position, delta);
        }
    }
}
