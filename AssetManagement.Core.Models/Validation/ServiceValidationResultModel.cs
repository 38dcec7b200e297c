/*
 * Collects validation failures of two kinds: values of the enum T and free-text strings. It
 * reports both as one list of strings. Callers create it, add reasons, then read IsValid or call
 * ToAPIResponse. Both of those derive from FailedReasons, which rebuilds the combined list on
 * every read.
 */
using AssetManagement.Core.Common.Services.Utilities;
using AssetManagement.Core.Models.APIResponses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace AssetManagement.Core.Models.Validation
{
    public class ServiceValidationResultModel<T> where T : System.Enum
    {
        private readonly List<T> _failedReasons;
        private readonly List<string> _nonEnumFailedReasons;

        public ServiceValidationResultModel()
        {
            _failedReasons = new List<T>();
            _nonEnumFailedReasons = new List<string>();
        }

        /// <summary>
        /// A null list is treated as no reasons. Otherwise its items are copied in, so later
        /// changes to the caller's list do not affect this result.
        /// </summary>
        public ServiceValidationResultModel(List<T> failedReasons)
        {
            _failedReasons = new List<T>();
            _nonEnumFailedReasons = new List<string>();
            if (failedReasons != null)
            {
                _failedReasons.AddRange(failedReasons);
            }
        }

        public void AddValidationFailedReason(T failedReason)
        {
            _failedReasons.Add(failedReason);
        }

        public void AddNonEnumValidationFailedReason(string failedReason)
        {
            _nonEnumFailedReasons.Add(failedReason);
        }

        /// <summary>
        /// A null list throws from the foreach. Duplicate strings are kept, not merged.
        /// </summary>
        public void AddNonEnumValidationFailedReasons(List<string> failedReasons)
        {
            foreach (var failedReason in failedReasons)
            {
                this.AddNonEnumValidationFailedReason(failedReason);
            }


        }

        /// <summary>
        /// Enum reasons come first, each turned into text by GetEnumDescription, then the free-text
        /// reasons, both in insertion order. A new list is built on each access, so adding to the
        /// returned list changes nothing here.
        /// </summary>
        public List<string> FailedReasons
        {
            get
            {
                List<string> reasons = new List<string>();

                _failedReasons.ForEach(x => reasons.Add(x.GetEnumDescription()));
                _nonEnumFailedReasons.ForEach(x => reasons.Add(x.ToString()));

                return reasons;
            }
        }

        public bool IsValid
        {
            get
            {
                // True only when both the enum list and the string list are empty.
                return !FailedReasons.Any();
            }
        }

        public APIServiceValidationResultResponse ToAPIResponse()
        {
            return new APIServiceValidationResultResponse(IsValid, FailedReasons);
        }
    }
}
