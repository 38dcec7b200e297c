/*
 * Two input kinds, email and text, named in lowercase.
 */
namespace AssetManagement.UI.Common.Code;

public enum InputType
{
  email,
  text
}
