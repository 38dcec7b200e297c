
/*
 * Declares QuoteModel, a type with no members of its own.
 */
namespace AssetManagement.Core.Models.Quotes
{
    public class QuoteModel
    {
    }
}
