/*
 * Registration outcome whose Successful is derived from Errors being empty; the constructor makes
 * an empty list, so a fresh result counts as successful.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.Authentication
{
    public class RegisterResultModel
    {
        public bool Successful => Errors.Count == 0;
        public string UserId { get; set; }
        public List<string> Errors { get; set; }

        public RegisterResultModel()
        {
            Errors = new List<string>();
        }
    }
}
