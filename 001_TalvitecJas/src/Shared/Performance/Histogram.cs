/*
 * Collects float samples, keeping a running count, min, max and sum plus the raw values for median
 * and percentiles. The list is sorted in place only when Median or Get needs it, and the sorted
 * flag skips re-sorting until the next Add. With no values both return 0, and with one value they
 * return it unsorted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Shared.Performance
{
    public class Histogram
    {
        private readonly List<float> _values = new List<float>();

        private Boolean _sorted;
        
        public Int32 count;
        public Single min;
        public Single max;
        public Single sum;

        public Single Avg
        {
            get
            {
                if (this.count == 0) return 0f;
                return sum / count;
            }
        }

        public Single Median
        {
            get
            {
                if (_values.Count == 0) return 0f;
                
                if (_values.Count == 1) return _values[0];
                
                SortValues();

                // For an even count this picks the upper middle value, e.g. 3 from [1, 2, 3, 4],
                // with no averaging.
                return _values[_values.Count / 2];
            }
        }

        public void Add(float value)
        {
            this.count += 1;
            
            // The first sample seeds min, max and sum, because the fields start at 0 or are reset
            // to 0 by Clear and Min or Max against that 0 would be wrong.
            if (this.count == 1)
            {
                this.min = value;
                this.max = value;
                this.sum = value;
                _values.Add(value);
                return;
            }

            _values.Add(value);
            _sorted = false;
            
            this.min = Mathf.Min(this.min, value);
            this.max = Mathf.Max(this.max, value);
            this.sum += value;
        }

        public Single Get(float percentile)
        {
            if (_values.Count == 0) return 0f;
            
            if (_values.Count == 1) return _values[0];
            
            SortValues();

            // Index is truncated: with 10 values, 90 gives 9 (the maximum), 10 gives 1 and 1 gives
            // 0. Percentile 100 gives an index equal to the count, which the next line maps to the
            // last value.
            var index = (Int32)(this.count * (percentile / 100f));
            
            return index != _values.Count ? _values[index] : _values[_values.Count - 1];
        }

        public void Clear()
        {
            this.count = 0;
            this.min = 0f;
            this.max = 0f;
            this.sum = 0f;
            _values.Clear();
        }

        public Histogram Clone()
        {
            var histogram = new Histogram();

            histogram.count = this.count;
            histogram.min = this.min;
            histogram.max = this.max;
            histogram.sum = this.sum;
            histogram._values.Clear();
            histogram._values.AddRange(_values);

            return histogram;
        }

        private void SortValues()
        {
            if (_sorted) return;
            
            _values.Sort();
            _sorted = true;
        }
    }
}
