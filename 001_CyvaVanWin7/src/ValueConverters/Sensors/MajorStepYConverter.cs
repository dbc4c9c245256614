/*
 * Computes a major step from seven boxed doubles read in order and falls back to the given default
 * step when the result is zero or negative; fewer than seven values throw
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
    public class MajorStepYConverter : SensorConverterBase
    {
        public override Object DoConvert(Object[] values, Object parameter)
        {
            Queue<Double> queue = new Queue<Double>(values.Cast<Double>());
            var fpsPw = queue.Dequeue();
            var fpsCis = queue.Dequeue();
            var fsp = queue.Dequeue();
            var fiy = queue.Dequeue();

            var maxValue = queue.Dequeue();
            var height = queue.Dequeue();
            var defaltMajorStep = queue.Dequeue();

            // Example: max 100, fiy 0, default 10, height 200 and fsp 40 give 10, 20, then 2, so a
            // difference of 30 minus 10 yields step 10.
            var pixelSensor = (maxValue - fiy) / defaltMajorStep;
            var dealtRtieta = height / pixelSensor;
            var kol = fsp / dealtRtieta;
            var resuldtdeltaheigth = (fpsCis - fpsPw) / kol;
            if (resuldtdeltaheigth <= Double.Epsilon)
            {
                resuldtdeltaheigth = defaltMajorStep;
            }

            return resuldtdeltaheigth;
        }
    }
}
