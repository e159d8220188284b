/*
 * Converts one globe position between degrees-minutes-seconds, decimal degrees and sphere
 * coordinates, reading the from-fields chosen by fromUnit and filling every to-field. Convert does
 * the work and sets isDirty after each run. While captureCursor is on, Update feeds it the globe's
 * cursor position whenever that position changes. FlyTo then sends the globe to the converted
 * point. Sphere input is taken on a radius-0.5 sphere, output is on the unit sphere, and
 * toSphereLocation halves it back.
 */
using UnityEngine;
using System;

namespace WPM {
    [RequireComponent(typeof(WorldMapGlobe))]
    [Serializable]
    public class WorldMapCalculator : MonoBehaviour {

        public UNIT_TYPE fromUnit;

        public float fromLatDegrees;
        public int fromLatMinutes;
        public float fromLatSeconds;
        public float fromLonDegrees;
        public int fromLonMinutes;
        public float fromLonSeconds;
        public float fromLatDec;
        public float fromLonDec;
        public float fromX;
        public float fromY;
        public float fromZ;

        public float toLatDegree;
        public int toLatMinute;
        public float toLatSeconds;
        public float toLonDegree;
        public int toLonMinute;
        public float toLonSecond;

        public float toLatDec;
        public float toLonDec;
        public float toX;
        public float toY;
        public float toZ;
        public bool captureCursor;
        public bool isDirty;

        Vector3 lastCursorPos;
        public string errorMsg;

        /// <summary>
        /// Looks the component up on each access; RequireComponent keeps one on the same object.
        /// </summary>
        public WorldMapGlobe map {
            get { return GetComponent<WorldMapGlobe>(); }
        }

        /// <summary>
        /// Halves the unit-sphere result back to the radius-0.5 scale that sphere-coordinate input
        /// uses.
        /// </summary>
        public Vector3 toSphereLocation {
            get { return new Vector3 (toX, toY, toZ) * 0.5f; }
        }

        void Update() {
            if (captureCursor) {
                // Converts only when the cursor differs from the stored position; pressing C ends
                // capture.
                if (map != null && map.cursorLocation != lastCursorPos) {
                    if (map.transform.localScale.z != 1) {
                        lastCursorPos = map.cursorLocation.normalized;
                    } else {
                        lastCursorPos = map.cursorLocation;
                    }
                    // The cursor is fed in as sphere coordinates, and Convert reads these fields
                    // only when fromUnit is SphereCoordinates.
                    fromX = map.cursorLocation.x;
                    fromY = map.cursorLocation.y;
                    fromZ = map.cursorLocation.z;
                    Convert();
                }
                if (Input.GetKeyDown (KeyCode.C)) {
                    captureCursor = false;
                }
            }
        }

        public bool Convert () {
            // Cleared first so that the return value reflects only this run.
            errorMsg = string.Empty;
            try {
                if (fromUnit == UNIT_TYPE.DegreesMinutesSeconds) {
                    toLatDegree = fromLatDegrees;
                    toLatMinute = fromLatMinutes;
                    toLatSeconds = fromLatSeconds;
                    toLonDegree = fromLonDegrees;
                    toLonMinute = fromLonMinutes;
                    toLonSecond = fromLonSeconds;

                    // Minutes and seconds take the sign of the degrees. For example, 10° 30' 36"
                    // gives 10 + 0.5 + 0.01 = 10.51, and -10° 30' 36" gives -10.51.
                    toLatDec = fromLatDegrees + Mathf.Sign(fromLatDegrees) * (fromLatMinutes / 60f + fromLatSeconds / 3600f);
                    toLonDec = fromLonDegrees + Mathf.Sign(fromLonDegrees) * (fromLonMinutes / 60f + fromLonSeconds / 3600f);

                    // Longitude is shifted by 90° so that longitude 0 lands on +Z. For example,
                    // lat 0 and lon 0 give lon' = 90°, so x = 0, y = 0, z = 1, while latitude 90
                    // gives y = 1.
                    float lat = toLatDec * Mathf.Deg2Rad;
                    float lon = (toLonDec + 90) * Mathf.Deg2Rad;
                    toX = Mathf.Cos(lat) * Mathf.Cos(lon);
                    toY = Mathf.Sin(lat);
                    toZ = Mathf.Cos(lat) * Mathf.Sin(lon);
                } else if (fromUnit == UNIT_TYPE.DecimalDegrees) {
                    toLatDec = fromLatDec;
                    toLonDec = fromLonDec;

                    // Casting truncates toward zero, and minutes and seconds come from the
                    // absolute value, so the sign stays on the degrees. For example, -10.51 gives
                    // -10, then (int)630.6 % 60 = 30, and 37836 % 60 = 36 (subject to float
                    // rounding).
                    toLatDegree = (int)(fromLatDec);
                    toLatMinute = ((int)(Mathf.Abs(fromLatDec) * 60)) % 60;
                    toLatSeconds = (Mathf.Abs(fromLatDec) * 3600) % 60;
                    toLonDegree = (int)(fromLonDec);
                    toLonMinute = ((int)(Mathf.Abs(fromLonDec) * 60)) % 60;
                    toLonSecond = (Mathf.Abs(fromLonDec) * 3600) % 60;

                    float lat = fromLatDec * Mathf.Deg2Rad;
                    float lon = (fromLonDec + 90) * Mathf.Deg2Rad;
                    toX = Mathf.Cos(lat) * Mathf.Cos(lon);
                    toY = Mathf.Sin(lat);
                    toZ = Mathf.Cos(lat) * Mathf.Sin(lon);
                } else if (fromUnit == UNIT_TYPE.SphereCoordinates) {
                    // Input lies on a radius-0.5 sphere, hence the doubling before Asin. Atan2(x,
                    // z) equals 90° minus the shifted longitude, which is minus the true
                    // longitude, so negating it undoes the +90 used above. For example, (0, 0,
                    // 0.5) gives lat 0 and lon 0.
                    float lat = Mathf.Asin(fromY * 2f);
                    float lon = Mathf.Atan2(fromX, fromZ);

                    toLatDec = lat * Mathf.Rad2Deg;
                    toLonDec = -lon * Mathf.Rad2Deg;
                    toLatDegree = (int)toLatDec;
                    toLatMinute = ((int)(Mathf.Abs(toLatDec) * 60)) % 60;
                    toLatSeconds = (Mathf.Abs(toLatDec) * 3600) % 60;
                    toLonDegree = (int)toLonDec;
                    toLonMinute = ((int)(Mathf.Abs(toLonDec) * 60)) % 60;
                    toLonSecond = (Mathf.Abs(toLonDec) * 3600) % 60;

                    // Doubled onto the unit sphere that the other units give.
                    toX = fromX * 2f;
                    toY = fromY * 2f;
                    toZ = fromZ * 2f;
                }
            } catch (ApplicationException exc) {
                // Only ApplicationException is caught, and its message becomes the error text.
                errorMsg = exc.Message;
            }
            // isDirty is set even when an error was caught; the result is true only if no message
            // was recorded.
            isDirty = true;
            return errorMsg.Length == 0;
        }

        public void FlyTo () {
            if (map != null) {
                // Passes the unit-sphere result, not the halved toSphereLocation.
                map.FlyToLocation(toX, toY, toZ);
            } else {
                Debug.LogWarning("FlyTo requires WorldMapGlobe component.");
            }
        }


    }
}
