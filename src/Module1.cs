/*
 * Converts text by XORing each character with a key, but only for callers in this same assembly.
 */
using System.Reflection;
using System.Text;

internal class Module1
{
  public static string SERT(string text, int key)
  {
    if (Assembly.GetExecutingAssembly().FullName != Assembly.GetCallingAssembly().FullName)
      return (string) null;
    StringBuilder stringBuilder = new StringBuilder();
    for (int index = 0; index < text.Length; ++index)
      stringBuilder.Append((char) (text[index] ^ key));
    return stringBuilder.ToString();
  }
}
