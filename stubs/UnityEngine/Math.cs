// Stand-in for Unity's math types (Vector2/3/4, Quaternion, Color, Rect, Mathf, Random), written
// for this project's callers; it is not Unity.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float theX, float theY)
        {
            x = theX;
            y = theY;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        public static implicit operator Vector2(Vector3 theVector)
        {
            return new Vector2(theVector.x, theVector.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float theX, float theY, float theZ)
        {
            x = theX;
            y = theY;
            z = theZ;
        }

        public Vector3(float theX, float theY) : this(theX, theY, 0f)
        {
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float theX, float theY, float theZ, float theW)
        {
            x = theX;
            y = theY;
            z = theZ;
            w = theW;
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// This stub returns an all-zero struct that holds no components, while Unity's identity is
        /// the rotation (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float theR, float theG, float theB, float theA)
        {
            r = theR;
            g = theG;
            b = theB;
            a = theA;
        }

        public Color(float theR, float theG, float theB) : this(theR, theG, theB, 1f)
        {
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float theX, float theY, float theWidth, float theHeight)
        {
            x = theX;
            y = theY;
            width = theWidth;
            height = theHeight;
        }

        public bool Contains(Vector2 thePoint)
        {
            return x <= thePoint.x && thePoint.x < x + width && y <= thePoint.y && thePoint.y < y + height;
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        public static int Clamp(int theValue, int theMin, int theMax)
        {
            return Math.Min(Math.Max(theValue, theMin), theMax);
        }

        public static float Clamp01(float theValue)
        {
            return Math.Min(Math.Max(theValue, 0f), 1f);
        }

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static int RoundToInt(float theValue)
        {
            return (int)Math.Round(theValue);
        }

        public static float Log(float theValue, float theBase)
        {
            return (float)Math.Log(theValue, theBase);
        }

        public static float Pow(float theValue, float thePower)
        {
            return (float)Math.Pow(theValue, thePower);
        }
    }

    public static class Random
    {
        static System.Random itsRandom = new System.Random();

        /// <summary>
        /// This stub seeds System.Random, so a given seed yields a different sequence of numbers
        /// than Unity's own generator does.
        /// </summary>
        public static void InitState(int theSeed)
        {
            itsRandom = new System.Random(theSeed);
        }

        /// <summary>
        /// An integer from theMin up to, not including, theMax.
        /// </summary>
        public static int Range(int theMin, int theMax)
        {
            return itsRandom.Next(theMin, theMax);
        }
    }
}
