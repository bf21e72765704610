/*
 * Serializable polyline resampled into equally spaced points. Each constructor turns its input
 * into a point array: raw points, or a NURBSpline sampled to a polyline and optionally moved into
 * world space. ResampleFromPoints measures the input length and picks the smallest segment count
 * whose spacing does not exceed the requested length. It then places points at equal arc-length
 * steps along the input. Evaluate maps t in [0, 1] to a position by linear interpolation between
 * neighbouring points.
 */
using UnityEngine;

[System.Serializable]
public class UniformPolyCurve
{
    [SerializeField]
    private Vector3[] _points;

    [SerializeField]
    private float _segmentLength;

    [SerializeField]
    private float _curveLength;

    public UniformPolyCurve(Vector3[] sourcePoints, float segmentLength)
    {
        // The resampled results are written straight into the serialized fields through out
        // parameters.
        ResampleFromPoints(sourcePoints, segmentLength, out _points, out _segmentLength, out _curveLength);
    }

    public UniformPolyCurve(NURBSpline spline, int numSamples, float segmentLength)
    {
        Vector3[] points = spline.ToPolyLine(numSamples);
        ResampleFromPoints(points, segmentLength, out _points, out _segmentLength, out _curveLength);
    }

    public UniformPolyCurve(NURBSpline spline, int numSamples, float segmentLength, Matrix4x4 localToWorldMatrix)
    {
        Vector3[] points = spline.ToPolyLine(numSamples);

        for(int i=0; i<points.Length; i++)
        {
            // MultiplyPoint applies the full transform, including translation, before resampling,
            // so the spacing is measured in world units.
            points[i] = localToWorldMatrix.MultiplyPoint(points[i]);
        }

        ResampleFromPoints(points, segmentLength, out _points, out _segmentLength, out _curveLength);
    }


    public Vector3[] points
    {
        get { return _points; }
    }

    public float segmentLength
    {
        get { return _segmentLength; }
    }    

    public float length
    {
        get { return _curveLength; }
    }

    public Vector3 Evaluate(float t)
    {
        t = Mathf.Clamp01(t);

        // For example, with 5 points, t = 0.3 gives percD = 1.2, which falls between points 1 and
        // 2.
        float percD = t * (_points.Length-1);
        int prevIdx = (int)Mathf.Floor(percD);
        int nextIdx = (int)Mathf.Ceil(percD);

        // Hits a point exactly, including t = 0 and t = 1.
        if (prevIdx == nextIdx) return _points[prevIdx];

        Vector3 p0 = _points[prevIdx];
        Vector3 p1 = _points[nextIdx];

        // Because curveLength equals segmentLength times (points - 1), prev_t is prevIdx / (points
        // - 1); u therefore equals the fractional part of percD, which is 0.2 in the example
        // above.
        float prev_t = (prevIdx * _segmentLength) / _curveLength;
        float next_t = (nextIdx * _segmentLength) / _curveLength;

        float u = ((t - prev_t)/(next_t - prev_t));

        return Vector3.Lerp(p0,p1, u);
    }

    private static void ResampleFromPoints(Vector3[] points, float segLength, out Vector3[] outPoints, out float outSegLength, out float outCurveLen)
    {
        // do original measure
        float[] dists = new float[points.Length - 1];
        float curveLen = 0;
        for (int i = 0; i < points.Length-1; i++)
        {
            dists[i] = Vector3.Distance(points[i], points[i + 1]);
            curveLen += dists[i];
        }

        // For example, a length of 10 with a requested 3 gives ceil(3.33) = 4 segments of 2.5
        // each.
        int numSegs = (int)Mathf.Ceil(curveLen / segLength);
        outSegLength = curveLen / numSegs;
        outCurveLen = outSegLength * numSegs;

        // generate new evenly spaced sample points
        outPoints= new Vector3[numSegs + 1];
        outPoints[0] = points[0];

        // Fills interior points only; the first and last points are copied exactly from the input.
        for (int i=1; i<outPoints.Length-1; i++)
        {
            float targDist = i * outSegLength;

            // Walks the cumulative input length from the start until it passes targDist, then
            // interpolates within that input segment.
            float curDist = dists[0];
            for(int k=1; k<points.Length; k++)
            {
                // The strict comparison means a target that lands exactly on an input vertex is
                // resolved on the next segment with u = 0, which gives that vertex.
                if(curDist > targDist)
                {
                    float prevDist = curDist - dists[k-1];
                    float u = (targDist - prevDist)/ (curDist - prevDist);
                    Vector3 p0 = points[k-1], p1 = points[k];
                    outPoints[i] = Vector3.Lerp(p0,p1, u);
                    break;
                }
                curDist += dists[k];
            }

        }

        outPoints[outPoints.Length-1] = points[points.Length-1];
    }

    public override string ToString()
    {
        // Reports the number of points, not their positions.
        return string.Format("[UniformPolyCurve: points={0}, segmentLength={1}, length={2}]", points.Length, segmentLength, length);
    }
}
