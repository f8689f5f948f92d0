using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using LitJson;

namespace TELRATO.Common
{
    /// <summary>
    /// Shared helpers: hierarchy search, save paths, JsonData reads, serials and the angle and
    /// ramp maths of the movement code. Not static so that TELRATO.Utility can carry the same
    /// members under the name most callers use.
    /// </summary>
    public class Utility
    {
        protected Utility()
        {
        }

        private static long _lastSerialNumber = 0;

        /// <summary>
        /// Stable across runs (unlike string.GetHashCode), so state ids stay the same.
        /// </summary>
        public static int GetHashCode(string str)
        {
            int hash = 0;
            if (str == null)
            {
                return hash;
            }

            unchecked
            {
                for (int i = 0; i < str.Length; ++i)
                {
                    hash = hash * 31 + str[i];
                }
            }
            return hash;
        }

        /// <summary>
        /// Depth-first, the root included; the first match wins.
        /// </summary>
        public static Transform SearchHierarchyForTransform(Transform current, string name)
        {
            if (current == null)
            {
                return null;
            }

            if (current.name == name)
            {
                return current;
            }

            for (int i = 0; i < current.childCount; ++i)
            {
                Transform found = SearchHierarchyForTransform(current.GetChild(i), name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static Transform SearchHierarchyForTransformByPrefix(Transform current, string prefix)
        {
            if (current == null)
            {
                return null;
            }

            if (current.name != null && current.name.StartsWith(prefix, StringComparison.Ordinal))
            {
                return current;
            }

            for (int i = 0; i < current.childCount; ++i)
            {
                Transform found = SearchHierarchyForTransformByPrefix(current.GetChild(i), prefix);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds every transform named name under current (current included) to result.
        /// </summary>
        public static void SearchAllForTransform(List<Transform> result, Transform current, string name)
        {
            if (current == null)
            {
                return;
            }

            if (current.name == name)
            {
                result.Add(current);
            }

            for (int i = 0; i < current.childCount; ++i)
            {
                SearchAllForTransform(result, current.GetChild(i), name);
            }
        }

        public static void SearchAllForTransformByPrefix(List<Transform> result, Transform current, string prefix)
        {
            if (current == null)
            {
                return;
            }

            if (current.name != null && current.name.StartsWith(prefix, StringComparison.Ordinal))
            {
                result.Add(current);
            }

            for (int i = 0; i < current.childCount; ++i)
            {
                SearchAllForTransformByPrefix(result, current.GetChild(i), prefix);
            }
        }

        /// <summary>
        /// The first T on parent or below it, inactive objects included.
        /// </summary>
        public static T GetComponentInChildren<T>(Transform parent) where T : Component
        {
            if (parent == null)
            {
                return null;
            }

            T component = parent.GetComponent<T>();
            if (component != null)
            {
                return component;
            }

            for (int i = 0; i < parent.childCount; ++i)
            {
                component = GetComponentInChildren<T>(parent.GetChild(i));
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Parents obj under parent (null = scene root) keeping its local values; with
        /// resetTransform the local position, rotation and scale are set to identity.
        /// </summary>
        public static void SetParent(GameObject obj, Transform parent, bool resetTransform = false)
        {
            if (obj == null)
            {
                return;
            }

            obj.transform.SetParent(parent, false);
            if (resetTransform)
            {
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
            }
        }

        public static string PathForDocumentsFile(string filename)
        {
            return Path.Combine(Application.persistentDataPath, filename);
        }

        /// <summary>
        /// Joins the lines read from a file without separators.
        /// </summary>
        public static string ConvertStringArrayToString(string[] array)
        {
            StringBuilder builder = new StringBuilder();
            if (array != null)
            {
                for (int i = 0; i < array.Length; ++i)
                {
                    builder.Append(array[i]);
                }
            }
            return builder.ToString();
        }

        public static bool JsonDataContainsKey(JsonData data, string key)
        {
            if (data == null || !data.IsObject)
            {
                return false;
            }
            return data.ContainsKey(key);
        }

        /// <summary>
        /// Numbers or numeric strings; 0 when the key is missing or not a number.
        /// </summary>
        public static int GetInt(JsonData data, string key)
        {
            return (int)GetLong(data, key);
        }

        public static long GetLong(JsonData data, string key)
        {
            if (!JsonDataContainsKey(data, key))
            {
                return 0;
            }

            JsonData value = data[key];
            if (value == null)
            {
                return 0;
            }
            if (value.IsInt)
            {
                return (int)value;
            }
            if (value.IsLong)
            {
                return (long)value;
            }
            if (value.IsDouble)
            {
                return (long)(double)value;
            }
            if (value.IsString)
            {
                long result;
                if (long.TryParse((string)value, out result))
                {
                    return result;
                }
                double dResult;
                if (double.TryParse((string)value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dResult))
                {
                    return (long)dResult;
                }
            }
            return 0;
        }

        /// <summary>
        /// Empty when the key is missing or null.
        /// </summary>
        public static string GetString(JsonData data, string key)
        {
            if (!JsonDataContainsKey(data, key))
            {
                return string.Empty;
            }

            JsonData value = data[key];
            if (value == null)
            {
                return string.Empty;
            }
            if (value.IsString)
            {
                return (string)value;
            }
            return value.ToString();
        }

        /// <summary>
        /// A serial from the current time (ticks); each call returns a larger value than the last.
        /// </summary>
        public static long TimeToSerialNumber()
        {
            long serialNumber = DateTime.Now.Ticks;
            if (serialNumber <= _lastSerialNumber)
            {
                serialNumber = _lastSerialNumber + 1;
            }
            _lastSerialNumber = serialNumber;
            return serialNumber;
        }

        /// <summary>
        /// Grows linearly from 0 to value over maxTime, then stays at value.
        /// </summary>
        public static float TimePerValue(float elapsedTime, float maxTime, float value)
        {
            if (maxTime <= 0.0f)
            {
                return value;
            }
            return value * Mathf.Clamp01(elapsedTime / maxTime);
        }

        /// <summary>
        /// Moves n toward target by step a (one step per call) without passing it.
        /// </summary>
        public static float IncrementTowards(float n, float target, float a)
        {
            if (n == target)
            {
                return n;
            }

            float dir = Mathf.Sign(target - n);
            n += a * dir;
            return (dir == Mathf.Sign(target - n)) ? n : target;
        }

        /// <summary>
        /// The value between from and to after elapsedTime of maxTime.
        /// </summary>
        public static float IncrementTowards(float from, float to, float elapsedTime, float maxTime)
        {
            if (maxTime <= 0.0f)
            {
                return to;
            }
            return Mathf.Lerp(from, to, elapsedTime / maxTime);
        }

        /// <summary>
        /// Angle from a to b in degrees, signed by the turn around the world up axis (right is +).
        /// </summary>
        public static float SignedAngle(Vector3 a, Vector3 b)
        {
            float angle = Vector3.Angle(a, b);
            return angle * Mathf.Sign(Vector3.Cross(a, b).y);
        }

        /// <summary>
        /// 1 when targetDir lies to the right of forward around up, -1 to the left, 0 ahead or
        /// behind.
        /// </summary>
        public static float AngleDir(Vector3 forward, Vector3 targetDir, Vector3 up)
        {
            Vector3 perp = Vector3.Cross(forward, targetDir);
            float dir = Vector3.Dot(perp, up);

            if (dir > 0.0f)
            {
                return 1.0f;
            }
            else if (dir < 0.0f)
            {
                return -1.0f;
            }
            return 0.0f;
        }

        /// <summary>
        /// Pitch (x, up is +) and yaw (y) in degrees from tr to the point targetPos, each limited
        /// to +-limit when the limit is above 0.
        /// </summary>
        public static Vector3 LegacyDeltaAngle(Transform tr, Vector3 targetPos, float pitchLimit, float yawLimit)
        {
            return LocalDirToAngle(tr.InverseTransformPoint(targetPos), pitchLimit, yawLimit);
        }

        /// <summary>
        /// As LegacyDeltaAngle for the world direction dir.
        /// </summary>
        public static Vector3 LegacyDeltaDirAngle(Transform tr, Vector3 dir, float pitchLimit, float yawLimit)
        {
            return LocalDirToAngle(tr.InverseTransformDirection(dir), pitchLimit, yawLimit);
        }

        private static Vector3 LocalDirToAngle(Vector3 local, float pitchLimit, float yawLimit)
        {
            float yaw = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
            float horizontal = Mathf.Sqrt(local.x * local.x + local.z * local.z);
            float pitch = Mathf.Atan2(local.y, horizontal) * Mathf.Rad2Deg;

            if (pitchLimit > 0.0f)
            {
                pitch = Mathf.Clamp(pitch, -pitchLimit, pitchLimit);
            }
            if (yawLimit > 0.0f)
            {
                yaw = Mathf.Clamp(yaw, -yawLimit, yawLimit);
            }
            return new Vector3(pitch, yaw, 0.0f);
        }

        /// <summary>
        /// The roll of the head (main camera) about its view axis.
        /// </summary>
        public static Quaternion GetHMDRoll()
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return Quaternion.identity;
            }
            return Quaternion.Euler(0.0f, 0.0f, camera.transform.localEulerAngles.z);
        }

        /// <summary>
        /// dir turned at random by up to rangeX along its right axis and rangeY along its up
        /// axis (offsets on the unit vector), normalized.
        /// </summary>
        public static Vector3 ShakeRandomVector(Vector3 dir, float rangeX, float rangeY)
        {
            if (dir == Vector3.zero)
            {
                return dir;
            }

            Quaternion look = Quaternion.LookRotation(dir);
            Vector3 right = look * Vector3.right;
            Vector3 up = look * Vector3.up;
            Vector3 result = dir.normalized
                + right * UnityEngine.Random.Range(-rangeX, rangeX)
                + up * UnityEngine.Random.Range(-rangeY, rangeY);
            return result.normalized;
        }

        /// <summary>
        /// Distance from point to the line through linePoint along lineDir.
        /// </summary>
        public static float PointToLineDistance(Vector3 point, Vector3 linePoint, Vector3 lineDir)
        {
            Vector3 dir = lineDir.normalized;
            return Vector3.Cross(dir, point - linePoint).magnitude;
        }

        /// <summary>
        /// 0..360 to -180..180.
        /// </summary>
        public static float GetPtoN180Angle(float angle)
        {
            angle = angle % 360.0f;
            if (angle > 180.0f)
            {
                angle -= 360.0f;
            }
            else if (angle < -180.0f)
            {
                angle += 360.0f;
            }
            return angle;
        }

        public static Vector3 GetPtoN180Angle(Vector3 angles)
        {
            return new Vector3(GetPtoN180Angle(angles.x), GetPtoN180Angle(angles.y), GetPtoN180Angle(angles.z));
        }

        public static float Pow2(float value)
        {
            return value * value;
        }

        /// <summary>
        /// |value| to the power, with the sign of value.
        /// </summary>
        public static float PowToSign(float value, float power)
        {
            return Mathf.Sign(value) * Mathf.Pow(Mathf.Abs(value), power);
        }

        /// <summary>
        /// The key name Input.GetKey takes for a joystick button, e.g. "joystick 1 button 0".
        /// </summary>
        public static string GetKeyCodeName(int joystick, int button)
        {
            return string.Format("joystick {0} button {1}", joystick, button);
        }

        /// <summary>
        /// The axis name Input.GetAxis is asked for, e.g. "joystick 1 axis 3".
        /// </summary>
        public static string GetAxisString(int joystick, int axis)
        {
            return string.Format("joystick {0} axis {1}", joystick, axis);
        }

        /// <summary>
        /// Draws the three axes of a pivot at pos in the editor view.
        /// </summary>
        public static void DebugDrawPivot(Vector3 pos, float size, float duration)
        {
            Debug.DrawLine(pos - Vector3.right * size, pos + Vector3.right * size, Color.red, duration);
            Debug.DrawLine(pos - Vector3.up * size, pos + Vector3.up * size, Color.green, duration);
            Debug.DrawLine(pos - Vector3.forward * size, pos + Vector3.forward * size, Color.blue, duration);
        }
    }
}

namespace TELRATO
{
    /// <summary>
    /// The name the callers in TELRATO and below use; the members are TELRATO.Common.Utility's.
    /// </summary>
    public class Utility : TELRATO.Common.Utility
    {
        protected Utility()
        {
        }
    }
}
