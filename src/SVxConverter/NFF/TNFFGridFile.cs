/*
 * Abstract base for one piece of grid-cell data that is stored inside its owning NFF file's shared
 * storage stream and found again by name. On save, it adds an entry to the owner's stream list,
 * using the stream's current length as the offset, then lets the subclass write, then sets the
 * entry's length to how much the stream grew. On load, it finds the entry by name, seeks to its
 * offset and gives the subclass the absolute end position to read up to. The owner can be either a
 * grid or the NFF file itself; OwnerNFFFile resolves both cases to the file.
 */
using System;
using System.IO;
using SVxConverter.NFF.Types;
using SVxConverter.NFF.Utils;

namespace SVxConverter.NFF
{
    public abstract class TNFFGridFile : IDisposable
    {
        private object _Owner;

        internal virtual void SaveDataToNFFStreamEx(string fileName, int originX, int originY)
        {
            // When there is nothing to save, the method returns before adding a stream list entry,
            // so empty data gets no entry at all.
            if (!DataToSave)
                return;
            var stream = OwnerNFFFile.FileStorage;

            // remember current stream offset
            OwnerNFFFile.StreamList.Add(TNFFStreamInfo.Create(NFFUtils.GetFileNameForPath(fileName), (Int32)stream.Length, 0));

            SaveDataToNFFStream(stream, originX, originY);
            // The entry added above is the list's Last. Its length is how much the stream grew,
            // e.g. a length of 1000 before writing and 1400 after gives 400.
            OwnerNFFFile.StreamList.Last.Length = (Int32)(stream.Length - OwnerNFFFile.StreamList.Last.Offset);
        }

        internal virtual void LoadDataFromNFFStreamEx(string fileName)
        {
            var stream = OwnerNFFFile.FileStorage;

            var streamInfo = OwnerNFFFile.StreamList.Locate(fileName);

            // If no entry matches the name, nothing is loaded and no error is raised.
            if (streamInfo != null)
            {
                stream.Position = streamInfo.Offset;
                var len = streamInfo.Length;

                // The second argument is an absolute end position, not a length: offset 1000 with
                // length 400 passes 1400.
                this.LoadDataFromNFFStream(stream, (Int32)(stream.Position + len));
            }
        }

        protected TNFFGridFile(object owner)
        {
            Owner = owner;
        }

        public virtual void Dispose()
        {
        }

        public virtual bool IsSurfaceFile
        {
            get { return false; }
        }

        public virtual bool IsLineworkFile
        {
            get { return false; }
        }

        public TNFFFile OwnerNFFFile
        {
            // A grid owner is followed to its own owner. Otherwise the owner is cast to TNFFFile,
            // which gives null for any other type.
            get { return Owner is TNFFGrid ? ((TNFFGrid)Owner).Owner : Owner as TNFFFile; }
        }

        internal abstract void SaveDataToNFFStream(Stream stream, int originX, int originY);
        internal abstract void LoadDataFromNFFStream(Stream stream, int srcDataStartPostion);
        internal abstract void DumpToText(TTextDumpStream dumpStream, int originX, int originY);

        /// <summary>
        /// <para>The object for which this grid holds data. This will be an instance of either</para>
        /// <see cref="SVxConverter.NFF.TNFFGrid">TNFFGrid</see>
        /// <para>or</para>
        /// <see cref="SVxConverter.NFF.TNFFFile">TNFFFile</see>
        /// </summary>
        public object Owner
        {
            get
            {
                return _Owner;
            }
            internal set
            {
                _Owner = value;
            }
        }

        #region Grid Filename

        public abstract bool DataToSave { get; }

        public abstract string GridCellFileName();

        public abstract string GridCellFileName(int GridIndexX, int GridIndexY);
        #endregion

    }
}
