using UnityEngine;
using System.Threading;
using System;

namespace RalveZa
{
  /// <summary>
  /// Displaces a water mesh with one or two scrolling noise layers, computed on a worker thread one
  /// frame behind the main thread.
  /// </summary>
  [RequireComponent(typeof(MeshFilter))]
  [ExecuteInEditMode]
  public class WaterMeshDisplacer : MonoBehaviour
  {
    //Water height alterations
    public Mesh m_OriginalMesh;
    public Texture2D m_NoiseTex;

    //Water colors
    public Color m_WaterColor;			//The water body color (usually a light blue/green color)
    public Color m_WaterFoamColor;		//The water depth color, usually foam or white to add contrast to the beaches and the body
    public Color m_WaterDeepColor;		//The water depth color, usually a dark navy blue to simulate depth

    //Values for offsetting the noise of the waves
    [Range(0.0f, 2.0f)]
    public float m_Noise1TextureScale;
    [Range(0.0f, 0.5f)]
    public float m_Noise1Amplitude;
    [Range(0.0f, 0.2f)]
    public float m_Noise1TimeScale;
    [Range(0.0f, 360.0f)]
    public float m_Noise1Direction = 0.0f;
    public AnimationCurve m_Depth1Curve;

    //If you want to you can use two different noises at the same time
    //Usually not needed but gives a better result
    [Range(0.0f, 2.0f)]
    public float m_Noise2TextureScale;
    [Range(0.0f, 0.5f)]
    public float m_Noise2Amplitude;
    [Range(0.0f, 0.2f)]
    public float m_Noise2TimeScale;
    [Range(0.0f, 360.0f)]
    public float m_Noise2Direction;
    public AnimationCurve m_Depth2Curve;

    [HideInInspector]
    [SerializeField]
    Vector3[] _verts;
    [HideInInspector]
    [SerializeField]
    float[] _vertsDepth;
    [HideInInspector]
    [SerializeField]
    Mesh _displacedMesh;
    [HideInInspector]
    [SerializeField]
    Vector2 _noise1Offset;
    [HideInInspector]
    [SerializeField]
    Vector2 _noise2Offset;
    [SerializeField]
    [HideInInspector]
    Vector3[] uniqueVertices;
    [SerializeField]
    [HideInInspector]
    int[] uniqueVerticesMapping;

    /// <summary>
    /// Reused every frame to avoid per-frame allocation.
    /// </summary>
    Vector3[] _vertBuffer;
    Vector3[] _vertBufferUnique;
    Color[] _colorBuffer;
    float[] _noise;
    WaterMeshDisplacerThread updateBufferWorker = null;
    Thread updateThread = null;

    void Awake() { }

    void OnDisable()
    {
      if (updateBufferWorker != null)
      {
        updateBufferWorker.stop = true;
        updateBufferWorker.updateStartLock.Set();
        if (updateThread != null)
          updateThread.Join();
        updateThread = null;
        updateBufferWorker = null;
      }
    }

    // Use this for initialization
    void Start()
    {
    }

    public void Setup()
    {

    }

    // Update is called once per frame
    public void Update()
    {
      DisplaceWithTexture();
    }

    public void UpdateColors()
    {
      if (_displacedMesh == null)
        return;
      if (_colorBuffer == null)
      {
        _colorBuffer = new Color[_verts.Length];
      }

      for (int i = 0; i < _colorBuffer.Length; i++)
      {
        // Depth 0 gives pure foam; from 0.83 up the body color is fully reached, and depth 2 or
        // more gives pure deep color.
        float c = _vertsDepth[i];
        Color col = Color.Lerp(m_WaterFoamColor, m_WaterColor, Mathf.Clamp01(c * 1.2f));
        col = Color.Lerp(col, m_WaterDeepColor, Mathf.Clamp01(c / 2f));
        _colorBuffer[i] = col;
      }

      _displacedMesh.colors = _colorBuffer;
    }

    void DisplaceWithTexture()
    {
      if (_displacedMesh == null)
      {
        Setup();
      }

      if (m_NoiseTex == null)
        return;

      //we dont want to allocate memory every update so we store it in global memory
      if (_vertBuffer == null || _vertBuffer.Length != _verts.Length)
      {
        _vertBuffer = new Vector3[_verts.Length];
      }

      if (_vertBufferUnique == null || _vertBufferUnique.Length != uniqueVertices.Length)
      {
        _vertBufferUnique = new Vector3[uniqueVertices.Length];
      }

      //cache and convert the noise texture to a float[] so we can access it much faster
      if (_noise == null)
      {
        Color[] pixels = m_NoiseTex.GetPixels();
        _noise = new float[m_NoiseTex.width * m_NoiseTex.height];
        for (int j = 0; j < m_NoiseTex.height; j++)
        {
          int rowstart = j * m_NoiseTex.width;
          for (int i = 0; i < m_NoiseTex.width; i++)
          {
            _noise[rowstart + i] = pixels[rowstart + i].grayscale;
          }
        }
      }

      // Outside play mode a fixed 0.1 step keeps the water moving in the editor.
      float dt = 0.1f;
      if (Application.isPlaying)
        dt = Time.deltaTime;
      _noise1Offset += dt * m_Noise1TimeScale * Vector2.right;
      _noise2Offset += dt * m_Noise2TimeScale * Vector2.right;


      // The first frame only starts the worker and shows the undisplaced mesh; from then on each
      // frame shows the result computed from the previous frame's offsets.
      if (updateBufferWorker == null)
      {
        updateBufferWorker = new WaterMeshDisplacerThread();
        updateBufferWorker.origUniqueVertices = uniqueVertices;
        updateBufferWorker.dispUniqueVertices = new Vector3[_vertBuffer.Length];
        // Noise settings reach the worker only here, once, so inspector changes after start are
        // not picked up.
        UpdateWorkerParams();
        float[] uniqueDepth = new float[uniqueVertices.Length];
        for (int i = 0; i < uniqueVerticesMapping.Length; i++)
          uniqueDepth[uniqueVerticesMapping[i]] = _vertsDepth[i];
        updateBufferWorker._vertsDepth = uniqueDepth;

        updateBufferWorker._noise = _noise;
        updateBufferWorker.noiseWidth = m_NoiseTex.width;
        updateBufferWorker.noiseHeight = m_NoiseTex.height;

        updateThread = new Thread(updateBufferWorker.UpdateThread);
        updateThread.IsBackground = true;
        try
        {
          updateThread.Start();
        }
        catch (ThreadStateException e)
        {
          Logger.Error(e);
        }

        Array.Copy(_verts, _vertBuffer, _verts.Length);
      }
      else
      {
        // Blocks until the worker finishes the previous pass, so dispUniqueVertices is never read
        // mid-write.
        updateBufferWorker.updateDoneLock.WaitOne();

        for (int i = 0; i < _vertBuffer.Length; i++)
        {
          // Expands per-unique-vertex results back to every mesh vertex, so split vertices along
          // seams move together and the surface stays closed.
          _vertBuffer[i] = updateBufferWorker.dispUniqueVertices[uniqueVerticesMapping[i]];
        }

        // New offsets are handed over only while the worker is waiting, then it is released for
        // the next pass.
        updateBufferWorker._noise1Offset = _noise1Offset;
        updateBufferWorker._noise2Offset = _noise2Offset;
        updateBufferWorker.updateStartLock.Set();
      }

      _displacedMesh.vertices = _vertBuffer;
      _displacedMesh.RecalculateNormals();
    }

    void UpdateWorkerParams()
    {
      updateBufferWorker.m_Noise1TextureScale = m_Noise1TextureScale;
      updateBufferWorker.m_Noise1Amplitude = m_Noise1Amplitude;
      updateBufferWorker.m_Noise1Direction = m_Noise1Direction;
      updateBufferWorker.m_Depth1Curve = m_Depth1Curve;

      updateBufferWorker.m_Noise2TextureScale = m_Noise2TextureScale;
      updateBufferWorker.m_Noise2Amplitude = m_Noise2Amplitude;
      updateBufferWorker.m_Noise2Direction = m_Noise2Direction;
      updateBufferWorker.m_Depth2Curve = m_Depth2Curve;
    }

    /// <summary>
    /// Merges vertices within squared distance 0.0001 (about 0.01 units) into one entry; quadratic
    /// in vertex count.
    /// </summary>
    void GatherUniqueVerts()
    {
      uniqueVertices = new Vector3[_displacedMesh.vertexCount];
      uniqueVerticesMapping = new int[_displacedMesh.vertexCount];
      int uniqueCount = 0;
      for (int i = 0; i < _displacedMesh.vertexCount; i++)
      {
        const float TOLERANCE = 0.0001f;
        int j = 0;
        // Reading .vertices copies the whole array on each access, once per outer step.
        Vector3 vec = _displacedMesh.vertices[i];
        for (; j < uniqueCount; j++)
        {
          Vector3 dVec = vec - uniqueVertices[j];
          if (Vector3.Dot(dVec, dVec) <= TOLERANCE)
            break;
        }

        if (j >= uniqueCount)
        {
          uniqueVertices[uniqueCount] = new Vector3(vec.x, vec.y, vec.z);
          uniqueVerticesMapping[i] = uniqueCount;
          uniqueCount++;
        }
        else
        {
          uniqueVerticesMapping[i] = j;
        }
      }

      Array.Resize(ref uniqueVertices, uniqueCount);
    }

    //Calculate noise from a texture
    public static float SampleNoise(float[] _noise, int width, int height, Vector2 uv)
    {
      // Wraps uv into [0,1) and scales to texel space, e.g. x = 2.25 on a 64-wide texture gives
      // 0.25 * 63 = 15.75.
      float u = ((uv.x < 0.0f) ? 1.0f - Mathf.Repeat(Mathf.Abs(uv.x), 1.0f) : Mathf.Repeat(uv.x, 1.0f)) * (width - 1);
      float v = ((uv.y < 0.0f) ? 1.0f - Mathf.Repeat(Mathf.Abs(uv.y), 1.0f) : Mathf.Repeat(uv.y, 1.0f)) * (height - 1);
      int u0 = Mathf.FloorToInt(u);
      int u1 = u0 + 1;
      int v0 = Mathf.FloorToInt(v);
      int v1 = v0 + 1;
      float su = u - (float)u0;
      float sv = (float)v1 - v;
      // The right and bottom neighbours wrap to 0 so sampling tiles across the texture edge.
      u1 = (u1 >= width) ? 0 : u1;
      v1 = (v1 >= height) ? 0 : v1;


      float noise00 = Mathf.Lerp(_noise[u0 + v1 * width], _noise[u1 + v1 * width], su);
      float noise01 = Mathf.Lerp(_noise[u0 + v0 * width], _noise[u1 + v0 * width], su);
      float noise = Mathf.Lerp(noise00, noise01, sv);
      return noise;
    }
  }

  /// <summary>
  /// Worker state. It loops until stop is set; each pass waits on
  /// updateStartLock and signals updateDoneLock.
  /// </summary>
  public class WaterMeshDisplacerThread
  {
    public float m_Noise1TextureScale;
    public float m_Noise1Amplitude;
    public float m_Noise1Direction = 0.0f;
    public AnimationCurve m_Depth1Curve;

    public float m_Noise2TextureScale;
    public float m_Noise2Amplitude;
    public float m_Noise2Direction;
    public AnimationCurve m_Depth2Curve;

    public float[] _vertsDepth;
    public Vector2 _noise1Offset;
    public Vector2 _noise2Offset;
    public int noiseWidth;
    public int noiseHeight;

    public float[] _noise;
    public volatile bool stop;

    public Vector3[] origUniqueVertices;
    public Vector3[] dispUniqueVertices;
    public Vector3[] faceNormals;
    public int[] triangles;
    public int[] uniqueVerticesMapping;

    /// <summary>
    /// Starts signalled so the first pass runs at once without waiting for the main thread.
    /// </summary>
    public AutoResetEvent updateStartLock = new AutoResetEvent(true);
    public AutoResetEvent updateDoneLock = new AutoResetEvent(false);

    public void UpdateThread()
    {
      while (!stop)
      {
        updateStartLock.WaitOne();
        UpdateInternal();
        updateDoneLock.Set();
      }
    }

    void UpdateInternal()
    {
      for (int i = 0; i < origUniqueVertices.Length; i++)
      {
        Vector3 vert = origUniqueVertices[i];
        #region FIRST NOISE LAYER
        //Map the vertex to an uv position on the texture (We are using only the X and Z axis because a plane is flat on X and Z)
        Vector2 uv = new Vector2(vert.x, vert.z) * m_Noise1TextureScale + _noise1Offset;
        // The uv is rotated by this angle after the offset is added, so the scroll direction turns
        // with it.
        uv = uv.Rotate(m_Noise1Direction);
        //Sample our noise texture only using the cached and gray converted float[]
        //We then offset our noise samples by 0.5f so the sample is more dynamic rather that it
        //just being between 0.0f and 1.0f
        float noise1Sample = (WaterMeshDisplacer.SampleNoise(_noise, noiseWidth, noiseHeight, uv) - 0.5f) * m_Noise1Amplitude;
        //Scale our noise by the depth map texture
        float fac = m_Depth1Curve.Evaluate(_vertsDepth[i]);
        vert.y += Mathf.Lerp(0.0f, noise1Sample, fac);
        #endregion
        #region Second NOISE LAYER
        // The second layer reads vert after the first layer has changed only y, so its x and z are
        // unchanged.
        uv = new Vector2(vert.x, vert.z) * m_Noise2TextureScale + _noise2Offset;
        uv = uv.Rotate(m_Noise2Direction);
        float noise2Sample = (WaterMeshDisplacer.SampleNoise(_noise, noiseWidth, noiseHeight, uv) - 0.5f) * m_Noise2Amplitude;
        fac = m_Depth2Curve.Evaluate(_vertsDepth[i]);
        vert.y += Mathf.Lerp(0.0f, noise2Sample, fac);
        #endregion

        dispUniqueVertices[i] = vert;
      }

      if (faceNormals != null)
      {
        for (int i = 0; i < faceNormals.Length; i++)
        {
          Vector3 vertA = dispUniqueVertices[uniqueVerticesMapping[triangles[i * 3]]];
          Vector3 vertB = dispUniqueVertices[uniqueVerticesMapping[triangles[i * 3 + 1]]];
          Vector3 vertC = dispUniqueVertices[uniqueVerticesMapping[triangles[i * 3 + 2]]];
          faceNormals[i] = Vector3.Cross(vertC - vertB, vertA - vertB);
          faceNormals[i].Normalize();
        }
      }
    }
  }
}
