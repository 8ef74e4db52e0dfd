/*
 * Stores stroke templates as small binary files and finds the template a drawn stroke matches
 * best. SaveEtalon writes the description, the command parameter (phone number, application path
 * or an empty string), the point count, the start coordinates and the points. Load reads the same
 * fields in the same order, so the two must change together. TestAnalysis runs the drawn stroke
 * and every template through Normalize, then sums the distances between points of equal index, and
 * the smallest sum wins. Normalize resamples a stroke to 32 points evenly spaced along its path,
 * shifts them so the first point is the origin, and divides by the larger bounding-box side.
 */
using System;
using System.Drawing;
using System.IO;

namespace Dragon_engine
{
    /// <summary>
    /// Движок распознавания: хранит эталоны росчерков в файлах ".strk" и ищет эталон,
    /// ближайший по форме к нарисованному росчерку
    /// </summary>
    public class Dragon
    {
        /// <summary>
        /// Число точек, до которого приводится каждый росчерк перед сравнением
        /// </summary>
        const int resamplePoints = 32;

        /// <summary>
        /// Сохраняет эталон: название, номер или путь, длину, начальную точку и точки
        /// </summary>
        public void SaveEtalon(StrokeStructure stroke, string fileName)
        {
            // The parameter is chosen by runtime type; a RootStroke or a plain StrokeStructure
            // writes an empty string, so the file layout is the same for every type.
            string parameter = "";
            if (stroke is CallStroke) parameter = ((CallStroke)stroke).phoneNumber;
            else if (stroke is SMSStroke) parameter = ((SMSStroke)stroke).phoneNumber;
            else if (stroke is LaunchStroke) parameter = ((LaunchStroke)stroke).applicationPath;

            FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Write);
            BinaryWriter writer = new BinaryWriter(fileStream);
            writer.Write(stroke.description);
            writer.Write(parameter);
            // The count comes from arrayPoint.Length, not from strokeLength; Load reads it back
            // into strokeLength and sizes the point array with it.
            writer.Write(stroke.arrayPoint.Length);
            writer.Write(stroke.coordBeginStrokeX);
            writer.Write(stroke.coordBeginStrokeY);
            foreach (Point point in stroke.arrayPoint)
            {
                writer.Write(point.X);
                writer.Write(point.Y);
            }
            writer.Close();
            fileStream.Close();
        }

        /// <summary>
        /// Each overload fills the given object's fields in place and never replaces the reference;
        /// call and SMS strokes keep the parameter as phoneNumber, launch strokes as
        /// applicationPath, and the last two overloads discard it.
        /// </summary>
        public void LoadEtalon(ref CallStroke stroke, string fileName) { stroke.phoneNumber = Load(stroke, fileName); }
        public void LoadEtalon(ref SMSStroke stroke, string fileName) { stroke.phoneNumber = Load(stroke, fileName); }
        public void LoadEtalon(ref LaunchStroke stroke, string fileName) { stroke.applicationPath = Load(stroke, fileName); }
        public void LoadEtalon(ref RootStroke stroke, string fileName) { Load(stroke, fileName); }
        public void LoadEtalon(ref StrokeStructure stroke, string fileName) { Load(stroke, fileName); }

        /// <summary>
        /// Заполняет росчерк из файла эталона (идентификаторы не меняются) и возвращает номер или путь
        /// </summary>
        static string Load(StrokeStructure stroke, string fileName)
        {
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            using (BinaryReader reader = new BinaryReader(fileStream))
            {
                stroke.description = reader.ReadString();
                string parameter = reader.ReadString();
                stroke.strokeLength = reader.ReadInt32();
                stroke.coordBeginStrokeX = reader.ReadInt32();
                stroke.coordBeginStrokeY = reader.ReadInt32();
                stroke.arrayPoint = new Point[stroke.strokeLength];
                for (int i = 0; i < stroke.strokeLength; i++)
                    stroke.arrayPoint[i] = new Point(reader.ReadInt32(), reader.ReadInt32());
                return parameter;
            }
        }

        /// <summary>
        /// Возвращает в minIndex индекс эталона, ближайшего по форме к росчерку
        /// </summary>
        public void TestAnalysis(StrokeStructure[] etalons, StrokeStructure stroke, out int minIndex)
        {
            // Both sides are shifted to their first point and scaled, so position and size drop
            // out but direction stays: a left-to-right line becomes (0,0)…(1,0) and a
            // right-to-left one (0,0)…(-1,0), so pair k differs by 2k/31 and the sum is 32.
            PointF[] drawn = Normalize(stroke.arrayPoint);
            double minDistance = double.MaxValue;
            // With an empty etalons array the loop never runs and minIndex stays 0.
            minIndex = 0;
            for (int i = 0; i < etalons.Length; i++)
            {
                PointF[] etalon = Normalize(etalons[i].arrayPoint);
                double distance = 0;
                // Normalize always returns exactly resamplePoints entries, so k is in range for
                // both arrays.
                for (int k = 0; k < resamplePoints; k++)
                    distance += Distance(drawn[k], etalon[k]);
                // The strict comparison keeps the earlier template when two sums are equal.
                if (distance < minDistance)
                {
                    minDistance = distance;
                    minIndex = i;
                }
            }
        }

        /// <summary>
        /// То же для специальных команд (выход, свертывание)
        /// </summary>
        public void TestAnalysisForSimpleCommand(StrokeStructure[] etalons, StrokeStructure stroke, out int minIndex)
        {
            TestAnalysis(etalons, stroke, out minIndex);
        }

        /// <summary>
        /// Равномерно по длине берет resamplePoints точек, отсчитывает их от начальной точки
        /// и делит на размер росчерка
        /// </summary>
        static PointF[] Normalize(Point[] points)
        {
            //Касание (одна точка): все точки совпадают с начальной
            if (points.Length == 1)
                return new PointF[resamplePoints];

            double length = 0;
            for (int i = 1; i < points.Length; i++)
                length += Distance(points[i - 1], points[i]);

            PointF[] result = new PointF[resamplePoints];
            int segment = 1;
            double walked = 0;
            for (int k = 0; k < resamplePoints; k++)
            {
                // Targets are evenly spaced arc lengths from 0 to the full length; for points
                // (0,0), (31,0), (62,0) the length is 62 and target k is 2k.
                double target = length * k / (resamplePoints - 1);
                // Advances to the segment holding the target but stops at the last one, so segment
                // - 1 and segment stay valid; for target 32 it passes the first segment (walked
                // becomes 31).
                while (segment < points.Length - 1 && walked + Distance(points[segment - 1], points[segment]) < target)
                {
                    walked += Distance(points[segment - 1], points[segment]);
                    segment++;
                }
                double segmentLength = Distance(points[segment - 1], points[segment]);
                // The fraction along the segment is clamped to 0..1 so rounding at the final
                // target can't overshoot, and a zero-length segment gives 0; in the example t =
                // 1/31, giving (32, 0).
                double t = segmentLength > 0 ? Math.Min(1, Math.Max(0, (target - walked) / segmentLength)) : 0;
                result[k] = new PointF((float)(points[segment - 1].X + (points[segment].X - points[segment - 1].X) * t),
                    (float)(points[segment - 1].Y + (points[segment].Y - points[segment - 1].Y) * t));
            }

            float minX = result[0].X, maxX = result[0].X, minY = result[0].Y, maxY = result[0].Y;
            foreach (PointF p in result)
            {
                minX = Math.Min(minX, p.X); maxX = Math.Max(maxX, p.X);
                minY = Math.Min(minY, p.Y); maxY = Math.Max(maxY, p.Y);
            }
            // The larger side keeps proportions; the example's size is 62, so its last point
            // becomes (1, 0).
            float size = Math.Max(maxX - minX, maxY - minY);
            // If every point coincides the size is 0; using 1 avoids dividing by zero and leaves
            // all points at the origin.
            if (size == 0) size = 1;
            PointF start = result[0];
            for (int k = 0; k < resamplePoints; k++)
                result[k] = new PointF((result[k].X - start.X) / size, (result[k].Y - start.Y) / size);
            return result;
        }

        /// <summary>
        /// Point arguments convert implicitly to PointF, so this serves both raw and normalized
        /// points.
        /// </summary>
        static double Distance(PointF a, PointF b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }
    }
}
