using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Utilities
{
    public abstract partial class Utility
    {
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern int SetForegroundWindow(int hwnd);
        /// <summary>
        /// A로 B와 C를 조사하여 B 이하면 B, C보다 크면 C, 그 외에는 A를 반환
        /// </summary>
        /// <typeparam name="T">크기비교가 가능한 IComparable 파라메터</typeparam>
        /// <param name="a">조사할 값</param>
        /// <param name="b">비교 최소값</param>
        /// <param name="c">비교 최대값</param>
        /// <returns>최종값</returns>
        public static T Clamp<T>(T a, T b, T c) where T : IComparable<T>
        {
            // Values equal to the lower bound return b itself, so the result is always within [b,
            // c] when b <= c; with b > c the lower test wins.
            if (a.CompareTo(b) <= 0) return b;
            if (a.CompareTo(c) > 0) return c;
            return a;
        }
        /// <summary>
        /// A값이 B와 C사이에 있는지 조사
        /// </summary>
        /// <typeparam name="T">크기비교가 가능한 IComparable 파라메터</typeparam>
        /// <param name="a">조사할 값</param>
        /// <param name="b">조사값 최소</param>
        /// <param name="c">조사값 최대</param>
        /// <returns>B와 C사이에 값이 있을때 true, 아니면 false</returns>
        public static bool IsInRange<T>(T a, T b, T c) where T : IComparable<T>
        {
            // Both bounds are inclusive: a equal to b or to c counts as in range.
            if (a.CompareTo(b) < 0) return false;
            if (a.CompareTo(c) > 0) return false;
            return true;
        }
        /// <summary>
        /// double 타입의 나머지 계산
        /// </summary>
        /// <param name="a">조사할값</param>
        /// <param name="b">기준값</param>
        /// <returns>a를 b로 나눴을때의 나머지 (소수점 포함)</returns>
        public static double Remainder(double a, double b)
        {
            // Floored remainder takes the sign of b, unlike the % operator: Remainder(-1, 360)
            // gives 359, not -1.
            return a - b * Math.Floor(a / b);
        }
        public static double RoundedRemainder(double a, double b)
        {
            // Distance to the nearest multiple of b, signed: RoundedRemainder(359, 360) gives -1,
            // and RoundedRemainder(7, 5) gives 2.
            return a - b * Math.Floor(a / b + 0.5);
        }
        /// <summary>
        /// a가 b의 배수와 d의 오차범위 내에서 같은지 조사
        /// </summary>
        /// <param name="a">조사값</param>
        /// <param name="b">기준값</param>
        /// <param name="d">오차범위</param>
        /// <returns>true : 오차범위 내에서 b의 배수와 같음, false : 같지 않음</returns>
        public static bool IsWithinRemainder(double a, double b, double d) { return Math.Abs(RoundedRemainder(a, b)) < d; }
        /// <summary>
        /// Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4, and
        /// out-of-range values throw OverflowException.
        /// </summary>
        public static int FloatToInt(float a) { return Convert.ToInt32(a); }
		public static int ToRoundedInt(double a) { return Convert.ToInt32(a); }
        /// <summary>
        /// a보다 작거나 같은 b의 배수 중 가장 큰 값을 반환
        /// </summary>
        /// <param name="a">값</param>
        /// <param name="b">기준값</param>
        public static int FloorToMultipleInt(double a, int b) { return (int)Math.Floor(a / b) * b; }
        public static int CeilingToMultipleInt(double a, int b) { return (int)Math.Ceiling(a / b) * b; }
        /// <summary>
        /// The quotient is cast to int before multiplying, so quotients beyond the int range do not
        /// survive the cast.
        /// </summary>
        public static double FloorToMultipleDouble(double a, double b) { return (int)(Math.Floor(a / b)) * b; }
        public static double CeilingToMultipleDouble(double a, double b) { return (int)Math.Ceiling(a / b) * b; }
        public static double NearestPowerOfTen(double a)
        {
            // One power below the rounded order of magnitude: a = 500 gives log10 2.7, rounded 3,
            // minus 1, so 10^2 = 100.
            double sig = Math.Round(Math.Log10(a)) - 1;

            return Math.Pow(10, sig);
        }
        public static double MaxOfDoubles(params double[] values)
        {
            // Max throws InvalidOperationException when called with no values.
            return values.Max();
        }
        public static double MaxOfInts(params int[] values)
        {
            return values.Max();
        }
        /// <summary>
        /// 편각별 체계이름 출력기
        /// </summary>
        /// <param name="value">도</param>
        public static string GetCompassDirection(double value)
        {
			// Each 90-degree sector maps to a fixed label; the boundary values 45, -45, 135 and
			// -135 fall to the neighbouring sector, so exactly 45 returns "E1 W".
			if(value > 135 || value < -135)
            {
                return "(-)1 N";
            }
			else if(value < -45)
            {
                return "G1 W";
            }
            else if(value > 45)
            {
                return "S1 W";
            }
			return "E1 W";
        }

        public static List<T> FilterToList<T, TBase>(IEnumerable<TBase> a) where T : TBase
        {
            // Elements that are null or not of type T are dropped, because the is test fails for
            // them.
            return a.Where(x => x is T).Cast<T>().ToList();
        }


        /// <summary>
        /// 폴더 내 파일 중 가장 최근에 만들어진 파일의 경로를 반환
        /// </summary>
        /// <param name="folder">조사할 폴더</param>
        /// <param name="filter">파일 필터 (기본값: 전체)</param>
        /// <returns>최근 생성된 파일 경로</returns>
        public static string EnumerateMatchingFiles(object folder, string filter = "*.*")
        {
            var files = Directory.EnumerateFiles((string)folder, filter, SearchOption.TopDirectoryOnly);
            // t only matters once newestFile is set, because the first file is always taken.
            DateTime t = new DateTime();
            string newestFile = null;
            foreach (var file in files)
            {
                // Compares creation times, not last-write times; a file copied in later counts as
                // newer even if its content is older.
                DateTime ft = Directory.GetCreationTime(file);
                if (newestFile == null || ft > t) { t = ft; newestFile = file; }
            }
			// Null when the folder has no file matching the filter.
			return newestFile;
        }

        public static bool IsNonEmptyFile(object a)
        {
            try
            {
                if ((string)a == null) { return false; }
                if (!File.Exists((string)a)) { return false; }
                // Any exception from the checks, such as a bad path or a non-string argument,
                // makes the result false instead of propagating.
                if (new FileInfo((string)a).Length == 0) { return false; }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 주어진 문자열의 글자가 모두 대문자이면 true, 소문자가 하나라도 있으면 false를 반환
        /// </summary>
        /// <param name="a">판단할 문자열</param>
        /// <returns>bool</returns>
        public static bool ContainsUpperCaseLetter(object a)
        {
            int pickNum = 0;
            while (true) { 
                while (true)
                {
                    //집합 초과
                    if (pickNum >= ((string)a).Length)
                    {
                        // An empty string or one with no letters returns true; digits and symbols
                        // are skipped.
                        return true;
                    }
                    //대문자 판별
                    if(char.IsLetter(((string)a)[pickNum]))
                    {
                        //하나라도 소문자이면 false 반환
                        if (!char.IsUpper(((string)a)[pickNum])) return false;
                    }
                    pickNum++;
                    break;
                }
            }
        }




        /// <summary>
        /// 리스트에서 서로 다른 두 요소의 쌍 목록을 반환
        /// </summary>
        /// <param name="list">조사할 리스틀</param>
        public static List<(T, T)> GetDistinctPairs<T>(List<T> list)
        {
            List<(T, T)> pairs = new List<(T, T)>();
            int count = 0;

            foreach (var item1 in list)
            {
                // Starts at the outer item's own index, so each unordered pair appears once, as
                // (earlier, later); equal elements, including duplicates, never pair.
                for (int i = count; i < list.Count; i++)
                {
                    var item2 = list[i];
                    // item1.Equals throws NullReferenceException if the list holds null.
                    if (!item1.Equals(item2))
                    {
                        pairs.Add((item1, item2));
                    }
                }
                count++;
            }
            return pairs;
        }

        public static WindowsVersion GetCurrentVersion()
        {
            // Cached after the first call; a None result equals the default only if None is the
            // enum's zero value, and in that case detection reruns on every call.
            if (_curOS == default(WindowsVersion))
            {
                _curOS = DetectVersion();
            }
            return _curOS;
        }

		private static WindowsVersion _curOS; //글로벌

        private static WindowsVersion DetectVersion()
        {
            {
				OperatingSystem osInfo = Environment.OSVersion;
				Version ver = osInfo.Version;

				//Windows 버전 
				if (osInfo.Platform == PlatformID.Win32Windows)
				{
					int minor = ver.Minor;
					if (minor == 0)
					{
						return WindowsVersion.win95;
					}
					else if (minor == 10)
					{
						int rev = ver.Revision;
						if (rev.ToString() == "REVISION_PLACEHOLDER")
						{
							return WindowsVersion.win98SE;
						}
						return WindowsVersion.win98;
					}
					else if (minor == 90)
					{
						return WindowsVersion.me;
					}
					return WindowsVersion.None;
				}
				//NT
				else if (osInfo.Platform == PlatformID.Win32NT)
				{
					int major = ver.Major;
					if (major == 3)
					{
						return WindowsVersion.nt3;
					}
					else if (major == 4)
					{
						return WindowsVersion.nt4;
					}
					else if (major == 5)
					{
						if (ver.Minor == 0)
						{
							return WindowsVersion.win2000;
						}
						return WindowsVersion.winXP;
					}
					else if (major == 6)
					{
						switch (ver.Minor)
						{
							case 0:
								return WindowsVersion.vista;
							case 1:
								return WindowsVersion.win7;
							case 2:
								return WindowsVersion.win8;
							default:
								// Any 6.x minor above 2 is reported as 8.1.
								return WindowsVersion.win8_1;

						}
					}
					else if (major == 10)
					{
						// Major versions other than those listed fall through to None.
						return WindowsVersion.win10;
					}
				}
				return WindowsVersion.None;
			}
        }

    }
}
