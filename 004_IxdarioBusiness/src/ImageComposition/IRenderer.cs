/*
 * Draws a composition's drawable frame by frame: call Initialize first, then RenderFrame and
 * GetFrameDelay for each frame index.
 */
using System.Drawing;

namespace Ixdario.Business.ImageComposition
{
  #region IRenderer

  public interface IRenderer
  {
    bool Initialize(ImageCompositionInfo state, DrawableBase drawable);
    void RenderFrame(Graphics graphics, int frame);
    int GetFrameDelay(int frame);
  }

  #endregion
}
