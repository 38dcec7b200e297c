/*
 * Empty abstract base that several models derive from, with no members.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;

namespace AssetManagement.Core.Models
{
    public abstract class ModelBase
    {
    }
}
