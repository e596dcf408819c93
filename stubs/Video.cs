// Stand-in for XNA's Video and VideoPlayer, which MonoGame DesktopGL cannot play (new VideoPlayer() throws
// and no reader loads Video content). No video is decoded: a Video is read from its .xnb (XNA's VideoReader
// layout) by a reader that the player registers, and the player is Playing from Play until the video's
// Duration has passed, then Stopped; its texture is a blank frame of the video's size.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Video
    {
        public TimeSpan Duration { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }

        internal Texture2D Frame;
    }

    /// <summary>
    /// Unlike XNA's VideoPlayer, this one has no Pause, Resume, IsLooped or Volume, and it is not
    /// IDisposable.
    /// </summary>
    public sealed class VideoPlayer
    {
        private readonly Stopwatch clock = new Stopwatch();
        private Video video;

        public VideoPlayer()
        {
            // MonoGame's Game clears the readers added to it when it is disposed.
            ContentTypeReaderManager.AddTypeCreator("Microsoft.Xna.Framework.Content.VideoReader", () => new VideoReader());
        }

        public MediaState State
        {
            get { return video != null && clock.IsRunning && clock.Elapsed < video.Duration ? MediaState.Playing : MediaState.Stopped; }
        }

        public void Play(Video video)
        {
            this.video = video;
            clock.Restart();
        }

        public void Stop()
        {
            clock.Reset();
        }

        public Texture2D GetTexture()
        {
            return video.Frame;
        }
    }

    internal sealed class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            input.ReadObject<string>(); // the video file, which is not played
            Video video = new Video();
            video.Duration = TimeSpan.FromMilliseconds(input.ReadObject<int>());
            video.Width = input.ReadObject<int>();
            video.Height = input.ReadObject<int>();
            input.ReadObject<float>(); // frames per second
            input.ReadObject<int>(); // soundtrack type
            video.Frame = new Texture2D(input.GetGraphicsDevice(), video.Width, video.Height);
            Color[] black = new Color[video.Width * video.Height];
            Array.Fill(black, Color.Black);
            video.Frame.SetData(black);
            return video;
        }
    }
}
