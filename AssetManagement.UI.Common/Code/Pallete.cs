/*
 * Three palette choices: Primary, Default and Secondary.
 */
namespace AssetManagement.UI.Common.Code;

public enum Pallete
{
    Primary,
    Default,
    Secondary
}
