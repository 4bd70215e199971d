/*
 * An attribute that holds a renderer type name as a string, set by its constructor and changeable
 * through Type.
 */
using System;

namespace Ixdario.Business.ImageComposition
{
  public class RendererAttribute : Attribute
  {
    private string type;

    public string Type
    {
      get { return type; }
      set { type = value; }
    }

    public RendererAttribute(string type)
    {
      this.type = type;
    }
  }
}
