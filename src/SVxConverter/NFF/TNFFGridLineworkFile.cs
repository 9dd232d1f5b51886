/*
 * Grid cell holding a list of linework entities and writing them after a header. The header
 * carries a magic number, major and minor version numbers taken from the owning file's version,
 * and the cell origin. Loading reads the header first and checks the magic number and the version
 * before any entity is read, throwing NotSupportedException if either check fails. The entities
 * are written and read relative to the header's origin. The cell's name is either an explicit
 * GridName or one built from its grid indices.
 */
using System.IO;
using SVxConverter.NFF.Types;
using System.Linq;
using System;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Utils;

namespace SVxConverter.NFF
{
    public class TNFFGridLineworkFile : TNFFGridFile
    {
        /// <summary>
        /// The entity list is created when the object is constructed, so DataToSave and saving work
        /// on a fresh instance.
        /// </summary>
        private TNFFLineWorkEntityList _Entities = TNFFLineWorkEntityList.Create();
        private string _GridName;

        public TNFFLineWorkEntityList Entities
        {
            get { return _Entities; }
            set { _Entities = value; }
        }

        public string GridName 
        {
            get { return _GridName; }
            set { _GridName = value; }
        } 

		/// <summary>
		/// Protected class constructor
		/// </summary>
		/// <param name="AOwner">Should be an instance of either <see cref="SVxConverter.NFF.TNFFFile">TNFFFile</see> or <see cref="SVxConverter.NFF.TNFFGrid">TNFFGrid</see></param>
        protected TNFFGridLineworkFile(object AOwner) : base(AOwner)
        {
            GridName = string.Empty;
        }

		/// <summary>
		/// <para>Class factory method.</para>
		/// <para>Returns an instance of TNFFGridLineworkFile</para>
		/// </summary>
		/// <param name="AOwner">Should be an instance of either <see cref="SVxConverter.NFF.TNFFFile">TNFFFile</see> or <see cref="SVxConverter.NFF.TNFFGrid">TNFFGrid</see></param>
		public static TNFFGridLineworkFile Create(object AOwner)
        {
            return new TNFFGridLineworkFile(AOwner);
        }

        internal override void SaveDataToNFFStream(Stream stream, int originX, int originY)
        {
            var header = new TNFFLineworkGridFileHeader();

            // The same constant is compared against on load, so a stream written here passes that
            // check.
            header.MajicNumber.InitFromMagicNumber(Consts.SS4Lkfile);
            NFFUtils.AssignMajorMinorVersionNumbersFromFileVersion(this.OwnerNFFFile.FileVersion, out header.MajorVer, out header.MinorVer);
            
            header.Origin.X = originX;
            header.Origin.Y = originY;
            header.SaveToStream(stream);
                                    
            // Entities are written relative to the origin passed in, which is the origin just
            // stored in the header.
            Entities.SaveToNFFStream(stream, header.Origin.X, header.Origin.Y, OwnerNFFFile.FileVersion);                          
        }

        internal override void LoadDataFromNFFStream(Stream stream, int srcDataStartPostion)
        {
            var header = new TNFFLineworkGridFileHeader();

            // The header is read from the stream's current position, which LoadDataFromNFFStreamEx
            // has already set to the entry's offset.
            header.LoadFromStream(stream);

            if (header.MajicNumber.ToString() != Consts.SS4Lkfile)
                throw new NotSupportedException("Invalid linework file-header magic-number");

            TNFFFileVersions Version;
            // A version number pair that cannot be mapped to a known file version is rejected. A
            // version older than Version3_6_5_0 is also rejected by throwing, so no entities are
            // loaded from it.
            if (!NFFUtils.SetFileVersionFromMinorMajorVersionNumbers(header.MajorVer, header.MinorVer, out Version))
            {
                string message = string.Format("Unsupported Linework file version '{0}.{1}'", header.MajorVer, header.MinorVer);
                throw new NotSupportedException(message);
            }
            else if (Version < TNFFFileVersions.Version3_6_5_0)
            {
                string message = string.Format("LNK file version '{0}.{1}' contains expired CRC codes - discarding all lnk customizations", header.MajorVer, header.MinorVer);
                throw new NotSupportedException(message);
            }

            // The end position received from the caller is passed on unchanged. The origin comes
            // from the stored header, not from the caller.
            Entities.LoadFromNFFStream(stream, srcDataStartPostion, header.Origin.X, header.Origin.Y, Version);
        }

        internal override void DumpToText(TTextDumpStream dumpStream, int originX, int originY)
        {
            dumpStream.WriteLine("Begin<{0}>", GetType().Name);

            // The entity dump is indented one level beneath the Begin line, which names the
            // runtime type.
            dumpStream.Indent();

            Entities.DumpToText(dumpStream, originX, originY);

            dumpStream.Unindent();
        }

        public override bool DataToSave
        {
            // This is true only when at least one entity exists, so the base save skips empty
            // linework cells.
            get { return Entities.Any(); }
        }

        public override string GridCellFileName()
        {
            return string.Empty;
        }

        public override string GridCellFileName(int GridIndexX, int GridIndexY)
        {
            // A non-empty GridName is returned whatever the indices are. Otherwise the name is
            // built from the indices: indices 3 and 7 give "3_7." followed by the linework
            // extension constant.
            if (!string.IsNullOrEmpty(GridName))
                return GridName;
            return string.Format("{0}_{1}." + Consts.LnkFilenameExtension,
                                                    GridIndexX, GridIndexY);
        }

        public override bool IsLineworkFile
        {
            get { return true; }
        }
    }
}
