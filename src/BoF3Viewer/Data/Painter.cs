/*
 * Renders characters into 32-bit ARGB bitmaps by writing straight into locked bitmap memory
 * through int pointers. CreateBitmap stacks one row per animation into a sheet, DrawAnimation lays
 * out a row's frames left to right, and CreateBitmapsForFrames makes one canvas per frame. Every
 * path ends in DrawFrame, which offsets each OAM from a frame-origin pointer, and DrawOAM, which
 * reads palette indices from the graphics and writes them through DrawPixel. Origin pointers are
 * shifted by negative bounds so pieces left of or above the origin land inside the image. No write
 * is bounds-checked, so the image sizes must cover every piece.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using BoF3Viewer.Properties;

namespace BoF3Viewer.Data
{
  static class Painter
  {
    public const int DefaultOriginColor = unchecked((int)0xFF00FFFF); // aqua
    public const int DefaultBorderColor = unchecked((int)0xFFFF00FF); // magenta
    public const int DefaultUnusedColor = unchecked((int)0xFFFF0000); // red
    /// <summary>
    /// These are mutable copies of the defaults. DrawAnimation and DrawBorder read them at draw
    /// time, so a change applies to the next rendering for every caller.
    /// </summary>
    public static int borderColor = DefaultBorderColor;
    public static int unusedColor = DefaultUnusedColor;
    public static int originColor = DefaultOriginColor;

    public static unsafe Bitmap CreateBitmap(Character character, Graphics graphics, Palette palette, SheetMap.SheetMapEntry mapEntry, int paddingX, int paddingY, bool equalWidths, bool drawBorders, bool drawUnused, bool drawColor0)
    {
      // The size comes from the character's own width and height helpers, called with the same
      // padding and flags that are used for drawing here.
      int imgWidth = character.GetWidth(paddingX, equalWidths, drawUnused);
      int imgHeight = character.GetHeight(paddingY);

      Bitmap img = new Bitmap(imgWidth, imgHeight, PixelFormat.Format32bppArgb);

      int yOffset = paddingY;
      for (int animNum = 0; animNum < character.Count; animNum++)
      {
        Animation animation = character[animNum];
        int animationHeight = animation.Height;

        BitmapData data = img.LockBits(new Rectangle(0, 0, imgWidth, imgHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

        // At 32 bits per pixel a row is imgWidth ints, so this moves the pointer down yOffset
        // rows. The bits are locked and unlocked once per animation.
        int* ptrFirstPixel = (int*)data.Scan0.ToPointer() + yOffset * imgWidth;

        DrawAnimation(ptrFirstPixel, imgWidth, animation, graphics, palette, mapEntry, paddingX, equalWidths, drawBorders, drawUnused, drawColor0);

        img.UnlockBits(data);
        yOffset += animationHeight + paddingY;
      }

      return img;
    }

    public static unsafe Bitmap[][] CreateBitmapsForFrames(Character character, Graphics graphics, Palette palette, SheetMap.SheetMapEntry mapEntry, int paddingX, int paddingY,
                                                           bool drawColor0)
    {
      Bitmap[][] framesBitmaps = new Bitmap[character.Count][];

      for (int animIdx = 0; animIdx < character.Count; animIdx++)
      {
        int minX, maxX, minY, maxY;
        character[animIdx].GetBounds(out minX, out maxX, out minY, out maxY);
        framesBitmaps[animIdx] = new Bitmap[character[animIdx].Count];

        int canvasWidth = maxX - minX;
        int canvasHeight = maxY - minY;

        for (int frameIdx = 0; frameIdx < character[animIdx].Count; frameIdx++)
        {
          Bitmap img = new Bitmap(canvasWidth, canvasHeight, PixelFormat.Format32bppArgb);
          BitmapData data = img.LockBits(new Rectangle(0, 0, canvasWidth, canvasHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

          int* origin = (int*)data.Scan0.ToPointer();
          // Moves the origin by −minX columns and −minY rows so the top-left corner of the bounds
          // lands on pixel (0,0). Example: minX −16, minY −40 and canvas width 32 put the origin
          // 16 + 40·32 ints past Scan0.
          origin = origin - minX - (minY * canvasWidth);
          DrawFrame(origin, canvasWidth, character[animIdx][frameIdx], graphics, palette, mapEntry, drawColor0);

          img.UnlockBits(data);

          framesBitmaps[animIdx][frameIdx] = img;
        }
      }

      return framesBitmaps;
    }

    private static unsafe void DrawAnimation(int* rowTopLeft, int imgWidth, Animation animation, Graphics graphics, Palette palette, SheetMap.SheetMapEntry mapEntry, int paddingX,
                                             bool equalWidths, bool drawBorders, bool drawUnused, bool drawColor0)
    {
      int xPos = paddingX;

      int frameXMin, frameXMax, frameYMin, frameYMax;
      int animXMin, animXMax, animYMin, animYMax;

      animation.GetBounds(out animXMin, out animXMax, out animYMin, out animYMax);
      // Widening the bounds to include 0 keeps the origin row and column inside every cell, and
      // the origin markers in DrawBorder rely on that.
      animXMin = Math.Min(animXMin, 0);
      animXMax = Math.Max(animXMax, 0);
      animYMin = Math.Min(animYMin, 0);
      animYMax = Math.Max(animYMax, 0);

      for (int frameNum = 0; frameNum < animation.Count; frameNum++)
      {
        Frame frame = animation[frameNum];
        frame.GetBounds(out frameXMin, out frameXMax, out frameYMin, out frameYMax);

        int* origin = rowTopLeft + xPos;
        if (equalWidths)
        {
          origin += frameXMin - animXMin;
        }
        origin += imgWidth * (frameYMin - animYMin);
        // The frame origin lands −animYMin rows below the row top. Horizontally it lands −animXMin
        // columns right of xPos with equal widths, or −frameXMin columns otherwise, so a tight
        // cell starts at its leftmost pixel. Example: animYMin −48 and frameXMin −12 without equal
        // widths put the origin 48 rows down and 12 columns right.
        int* frametopleft = origin - frameXMin;
        frametopleft -= frameYMin * imgWidth;
        DrawFrame(frametopleft, imgWidth, frame, graphics, palette, mapEntry, drawColor0);

        int drawWidth, drawHeight;
        // With equal widths every cell gets the animation width; otherwise each cell gets its
        // frame's own width. The height is the animation height in both cases, so all cells in a
        // row share one origin row.
        if (equalWidths)
        {
          drawWidth = animXMax - animXMin;
          drawHeight = animYMax - animYMin;
        }
        else
        {
          drawWidth = frameXMax - frameXMin;
          drawHeight = animYMax - animYMin;
        }

        if (drawBorders)
        {
          DrawBorder(rowTopLeft + xPos, drawWidth, drawHeight, imgWidth, animYMax, equalWidths ? animXMax : frameXMax, borderColor);
        }
        xPos = xPos + drawWidth + paddingX;
      }

      if (drawUnused)
      {
        // An extra gap of 2·paddingX separates the unused frames, which are laid out the same way
        // but bordered in unusedColor.
        xPos += 2 * paddingX;

        for (int frameNum = 0; frameNum < animation.UnusedCount; frameNum++)
        {
          Frame frame = animation.GetUnusedFrame(frameNum);
          frame.GetBounds(out frameXMin, out frameXMax, out frameYMin, out frameYMax);

          int* origin = rowTopLeft + xPos;
          if (equalWidths)
          {
            origin += frameXMin - animXMin;
          }
          origin += imgWidth * (frameYMin - animYMin);
          int* frametopleft = origin - frameXMin;
          frametopleft -= frameYMin * imgWidth;
          DrawFrame(frametopleft, imgWidth, frame, graphics, palette, mapEntry, drawColor0);

          int drawWidth, drawHeight;
          if (equalWidths)
          {
            drawWidth = animXMax - animXMin;
            drawHeight = animYMax - animYMin;
          }
          else
          {
            drawWidth = frameXMax - frameXMin;
            drawHeight = animYMax - animYMin;
          }

          if (drawBorders)
          {
            DrawBorder(rowTopLeft + xPos, drawWidth, drawHeight, imgWidth, animYMax, equalWidths ? animXMax : frameXMax, unusedColor);
          }
          xPos = xPos + drawWidth + paddingX;
        }
      }
    }

    private static unsafe void DrawBorder(int* frametopleft, int width, int height, int imgWidth, int ytop, int xright, int color)
    {
      // bottomright is one pixel past the cell's last column and last row, and top is one row up
      // and one column left of the cell. The rectangle therefore lies one pixel outside the cell
      // and needs at least that much padding to stay in the image.
      int* bottomright = frametopleft + width + (height * imgWidth);

      int* top = frametopleft - (imgWidth + 1);

      for (int i = 0; i < width + 2; i++)
      {
        top[i] = color;
        bottomright[-i] = color;
      }


      for (int i = 0; i < height + 2; i++)
      {
        top[i * imgWidth] = color;
        bottomright[-i * imgWidth] = color;
      }

      // The clamps keep the origin ticks on the border. The origin row (height − animYMax =
      // −animYMin) is marked on the right and left edges, and the origin column (width − xright)
      // on the bottom and top edges. Example: height 64 and ytop 16 mark row 48.
      ytop = Math.Max(0, Math.Min(ytop, height));
      xright = Math.Max(0, Math.Min(xright, width));

      bottomright[-ytop * imgWidth] = originColor;
      bottomright[-ytop * imgWidth - (width + 1)] = originColor;
      bottomright[-xright] = originColor;
      bottomright[-xright - ((height + 1) * imgWidth)] = originColor;
    }



    private static unsafe void DrawFrame(int* origin, int imgWidth, Frame frame, Graphics graphics, Palette palette, SheetMap.SheetMapEntry mapEntry, bool drawColor0)
    {
      for (int oamNum = 0; oamNum < frame.Count; oamNum++)
      {
        OAM oam = frame[oamNum];

        int* topleft = origin + oam.XPos;
        topleft += oam.YPos * imgWidth;
        DrawOAM(topleft, imgWidth, oam, graphics, palette, mapEntry, drawColor0);
      }
    }

    private static unsafe void DrawOAM(int* topleft, int imgWidth, OAM oam, Graphics graphics, Palette palette, SheetMap.SheetMapEntry mapEntry, bool drawColor0)
    {
      int tileNum = 0;

      int graphicsBase = -1;
      // -1 is invalid/illegal, something went wrong
      if (graphics.Format == Graphics.GraphicsFormat.IM4)
      {
        // The source column grows by 256 per block number above 6 for IM4, and by 128 per block
        // number above 7 for IM8. Example: IM4 block 7 gives 256 + XSource, and IM8 block 9 gives
        // 256.
        graphicsBase = (mapEntry.BlockNumber - 6) * 256;
      }
      else if (graphics.Format == Graphics.GraphicsFormat.IM8)
      {
        graphicsBase = (mapEntry.BlockNumber - 7) * 128;
      }
      graphicsBase += oam.XSource;

      int paletteNum = mapEntry.PaletteOffset;

      int ysource = mapEntry.YOffset + oam.YSource;


      int* curPixelAddress = topleft;
      for (int dy = 0; dy < oam.Height; dy++)
      {
        for (int dx = 0; dx < oam.Width; dx++)
        {
          int idx = 0;
          // The flips mirror the read position, not the write position. With width 16 and FlipX,
          // dx 0 reads column graphicsBase + 15.
          if (oam.FlipX)
          {
            if (oam.FlipY)
            {
              idx = graphics[graphicsBase + oam.Width - dx - 1, ysource + oam.Height - dy - 1, tileNum];
            }
            else
            {
              idx = graphics[graphicsBase + oam.Width - dx - 1, ysource + dy, tileNum];
            }
          }
          else if (oam.FlipY)
          {
            idx = graphics[graphicsBase + dx, ysource + oam.Height - dy - 1, tileNum];
          }
          else
          {
            idx = graphics[graphicsBase + dx, ysource + dy, tileNum];
          }

          // Index 0 is skipped unless drawColor0 is set, so by default it acts as transparent.
          if (drawColor0 || idx > 0)
          {
            DrawPixel(idx, curPixelAddress, palette, paletteNum);
          }
          curPixelAddress = curPixelAddress + 1; // ! adds 4 bytes, as curPixelAddress is an int*
        }

        // After a row the pointer has moved Width pixels, so adding imgWidth − Width returns it to
        // the piece's left edge one row down.
        curPixelAddress = curPixelAddress + imgWidth - oam.Width;
      }
    }

    private static unsafe void DrawPixel(int idx, int* dest, Palette palette, int paletteNum)
    {
      // Entry 0 of the selected palette is the reference color. A non-zero index whose color
      // equals it is altered so that the written value differs from entry 0.
      int shadowColor = palette[paletteNum, 0];
      int color = palette[paletteNum, idx];

      if (idx != 0 && color == shadowColor)
      {
        // this is a shade color

        if ((color & 0x00FFFFFF) == 0)
        {
          // turn black to dark gray
          color = 0x00040404;
        }
        else if ((color & 0x00FFFFFF) == 0x00FFFFFF)
        {
          // turn white to light gray
          color = 0x00FBFBFB;
        }
        else
        {
          // increase brightness by 4 for each color component
          int shade = 0;
          // Example: 0x102030 becomes 0x142434, and channels at 0xFC or above cap at 0xFF.
          for (int i = 0; i < 3; i++)
          {
            int comp = (color >> (8 * i)) & 0xFF;
            comp = Math.Min(0xFF, comp + 4);
            shade = shade | (comp << (8 * i));
          }
          color = shade;
        }

        // Only this altered color is forced opaque; all other colors keep the palette's alpha.
        color = color | unchecked((int)0xFF000000);
      }

      // Index 0 is written only onto a pixel that is still zero, so it cannot cover earlier
      // pieces. Non-zero indices overwrite whatever is there, so later OAMs draw on top.
      if (idx != 0 || *dest == 0)
      {
        *dest = color;
      }
    }
  }
}
