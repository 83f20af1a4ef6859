using System;
using System.IO;
using System.Linq;

namespace BoF3Viewer.Data
{
    class Character
    {
        private Animation[] animations;

        public Animation this[int index]
        {
            get
            {
                return animations[index];
            }
        }

        // number of animations
        public int Count
        {
            get
            {
                return animations.Length;
            }
        }

        public Character(BinaryReader reader)
        {
            long start = reader.BaseStream.Position;

            // The offset table sits at the start of the block, so the first offset also gives the
            // table's size in bytes. For example, a first offset of 0x0C means 6 animations.
            uint firstAnimOff = reader.ReadUInt16();
            // Rewind so the loop below reads the first offset again as entry 0.
            reader.BaseStream.Position -= 2;
            int animCount = (int)firstAnimOff / 2;
            animations = new Animation[animCount];

            uint[] animOffsets = new uint[animCount];
            for (int i = 0; i < animCount; i++)
            {
                animOffsets[i] = reader.ReadUInt16();
            }

            for (int i = 0; i < animCount; i++)
            {
                // Offsets are relative to the start of the block, not the stream.
                reader.BaseStream.Position = animOffsets[i] + start;
                animations[i] = new Animation(reader);
            }
        }

        // Returns the maximum width of all animations. 
        public int GetWidth(int padding, bool equalWidths, bool alsoUnused)
        {
            int width = 0;
            foreach (Animation anim in animations)
            {
                width = Math.Max(width, anim.GetWidth(padding, equalWidths, alsoUnused));
            }
            // Uses the widest animation, plus padding on the left and right.
            return width + 2 * padding;
        }

        // Returns the total height required to display all animations.
        public int GetHeight(int padding)
        {
            // Padding comes above the first animation and after each one.
            int height = padding;
            foreach (Animation anim in animations)
            {
                height += anim.Height + padding;
            }
            return height;
        }

        public override string ToString()
        {
            string s = string.Format("Character: ({0:g} animations)\n", Count);
            for (int i = 0; i < Count; i++)
                s += this[i];
            return s;
        }
    }

    class Animation
    {

        Frame[] frames;

        // Number of frames (num prefix) in this anim
        int indexCount;

        // Sequence of indices of frames
        int[] indices;

        // Duration of each index
        int[] durations;

        // Indices of unused frames (unique number)
        int[] unusedIdxs;

        /// <summary>
        /// A stored index is wrapped by the unique frame count. For example, index 7 with 5 frames
        /// gives frame 2.
        /// </summary>
        public Frame this[int index]
        {
            get
            {
                return frames[indices[index] % UniqueCount];
            }
        }


        // number of frames
        public int Count
        {
            get
            {
                return indexCount;
            }
        }

        // Number of frames
        public int UniqueCount
        {
            get
            {
                return frames.Length;
            }
        }

        // Returns the frame with the specified index (only in unique), not as played in the animation selection.
        public Frame GetUniqueFrame(int index)
        {
            return frames[index];
        }

        // Returns the duration that the frame <index>-th index has.
        public int GetDuration(int index)
        {
            return durations[index];
        }

        public int UnusedCount
        {
            get
            {
                return unusedIdxs.Length;
            }
        }

        public Frame GetUnusedFrame(int index)
        {
            return frames[unusedIdxs[index]];
        }



        // Returns the combined height of all frames in this animation
        public int Height
        {
            get
            {
                int xMin, xMax, yMin, yMax;
                GetBounds(out xMin, out xMax, out yMin, out yMax);
                return (yMax - yMin);
            }
        }





        public Animation(BinaryReader reader)
        {
            reader.ReadByte(); // Unknown "two" byte - always seems to be two.
            // Each pair is a duration byte followed by a frame index byte.
            int pairCount = reader.ReadByte();
            indices = new int[pairCount];
            durations = new int[pairCount];
            for (int i = 0; i < pairCount; i++)
            {
                durations[i] = reader.ReadByte();
                indices[i] = reader.ReadByte();
            }
            indexCount = indices.Length;
            // A trailing pair with duration 0x80 stays in the arrays but is left out of Count, so
            // playback and the indexer never reach it.
            if (durations[indexCount - 1] == 0x80)
            {
                indexCount--;
            }

            // Frame offsets are relative to the position right after the pairs.
            long start = reader.BaseStream.Position;

            // This uses the same self-sizing offset table as Character: frame count is the first
            // offset / 2.
            int firstFrameOff = reader.ReadUInt16();
            reader.BaseStream.Position -= 2;

            int frameCount = firstFrameOff / 2;
            int[] frameOffsets = new int[frameCount];
            for (int i = 0; i < frameCount; i++)
            {
                frameOffsets[i] = reader.ReadUInt16();
            }

            frames = new Frame[frameCount];
            for (int i = 0; i < frameCount; i++)
            {
                reader.BaseStream.Position = frameOffsets[i] + start;
                frames[i] = new Frame(reader);
            }

            // Needs both the frames and the pairs, so it must come last.
            DetermineUnusedFrames();
        }

        // Determines which frames are not used (if the indices are only indirectly used, eg. <0x10,0x04>, <0x08,0x05>, <0x80,0x04>)
        private void DetermineUnusedFrames()
        {
            bool[] isUsed = new bool[frames.Length];
            for (int i = 0; i < isUsed.Length; i++)
            {
                isUsed[i] = false;
            }
            for (int i = 0; i < indices.Length; i++)
            {
                // A 0x80 pair does not mark its frame as used. Its index is wrapped the same way
                // as in the indexer.
                if (durations[i] != 0x80)
                {
                    isUsed[indices[i] % isUsed.Length] = true;
                }
            }

            // Count unused
            int unusedNum = 0;
            for (int i = 0; i < isUsed.Length; i++)
            {
                if (!isUsed[i])
                    unusedNum++;
            }

            // Save indices
            unusedIdxs = new int[unusedNum];
            int idx = 0;
            for (int i = 0; i < isUsed.Length; i++)
            {
                if (!isUsed[i])
                    unusedIdxs[idx++] = i;
            }
        }

        // Returns the tightest bounds for all frames, aligned to the (0, 0) in game coordinates.
        // The returned bounds reflect the tightest bounds for *all* frames in this animation
        // and are thus the same for each frame.
        public void GetBounds(out int xMin, out int xMax, out int yMin, out int yMax)
        {
            // The bounds start at zero, so they always include the origin. For example, frames
            // spanning x 10..20 still give xMin 0.
            xMin = 0; xMax = 0; yMin = 0; yMax = 0;
            foreach (Frame f in frames)
            {
                int newXMin, newXMax, newYMin, newYMax;
                f.GetBounds(out newXMin, out newXMax, out newYMin, out newYMax);

                xMin = Math.Min(xMin, newXMin);
                xMax = Math.Max(xMax, newXMax);
                yMin = Math.Min(yMin, newYMin);
                yMax = Math.Max(yMax, newYMax);
            }
        }

        // Returns the total width of an animation. If equalWidths==true, the bounds are used to calculate
        // equal widths for all frames, if false the sum of individual frame's widths is used.
        public int GetWidth(int padding, bool equalWidths, bool alsoUnused)
        {
            if (equalWidths)
            {
                int xMin, xMax, yMin, yMax;
                GetBounds(out xMin, out xMax, out yMin, out yMax);

                int frameWidth = xMax - xMin;
                // Padding goes only between frames. For example, 3 frames 40 wide with padding 2
                // give 3*40 + 2*2 = 124.
                int width = Count * frameWidth + (Count - 1) * padding;

                if (alsoUnused && UnusedCount > 0)
                {
                    // Unused frames follow a 2*padding gap, each with one padding after it. This
                    // matches the other branch.
                    width += UnusedCount * frameWidth + UnusedCount * padding + 2 * padding;
                }

                return width;
            }
            else
            {
                // Starting at -padding leaves n-1 gaps for n frames.
                int width = -padding;
                for (int i = 0; i < Count; i++)
                {
                    width += this[i].Width + padding;
                }
                if (alsoUnused && UnusedCount > 0)
                {
                    width += padding * 2;
                    for (int i = 0; i < UnusedCount; i++)
                    {
                        width += GetUnusedFrame(i).Width + padding;
                    }
                }
                return width;
            }
        }

        public override string ToString()
        {
            string s = string.Format("Animation: ({0:g} frames, {1:g} unique)\n", Count, UniqueCount);
            s += "<DUR,IDX>-pairs: ";
            for (int i = 0; i < Count; i++)
            {
                s += string.Format("<{0:g},{1:g}> ", durations[i], indices[i]);
            }
            s += "\n";

            for (int i = 0; i < UniqueCount; i++)
            {
                s += string.Format("{0:g}: {1:s}", i, frames[i]);
            }
            s += "\n";
            return s;
        }
    }
}
