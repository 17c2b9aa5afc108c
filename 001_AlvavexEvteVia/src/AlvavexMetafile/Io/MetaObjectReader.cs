/*
 * Turns a meta-file byte stream into MetaObject instances one record at a time. The constructor
 * builds a table of prototype objects indexed by record id. Each ReadObject call reads a one-byte
 * id and a four-byte length, clones the matching prototype, lets it parse its own payload, checks
 * how many bytes it consumed and then skips to the record's declared end so the next call starts
 * on a record boundary. The stream position is the only state carried between calls, so calls must
 * stay sequential on one stream.
 */
using System;
using System.Text;

using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;

namespace Alvavex.EvteVia.AlvavexMetafile.Io {
    internal class MetaObjectReader {
        private MetaFileStream _metaFileStream;
        /// <summary>
        /// Prototype table indexed by record id; slots that InitializeMetaObjectArray does not
        /// assign stay null.
        /// </summary>
        private MetaObject.MetaObject[] m_MetaObjectArray = new MetaObject.MetaObject[92];
        private int m_MetaObjectSpecification;
        /// <summary>
        /// Id of the previously read record, quoted in the unknown-id message to help locate where
        /// parsing went astray.
        /// </summary>
        private int m_SaveId;

        internal MetaObjectReader(MetaFileStream a_InputStream) {
            InitializeMetaObjectArray();
            _metaFileStream = a_InputStream;
        }

        /// <summary>
        /// The declared length covers the whole record, and subtracting 9 gives the payload length
        /// handed to the object. For example, a length of 49 leaves 40, which is what CmoBitmapWin
        /// reads.
        /// </summary>
        private MetaObject.MetaObject Read() {
            // Remembered so the skip loop at the end can advance exactly to start +
            // metaObjectLength.
            long start = _metaFileStream.Position;
            int id = _metaFileStream.ReadByte();

            // Id 0 or 255 ends the sequence before any length is read. The caller gets null here,
            // the same value it gets for unknown ids below.
            if ((id == 255) || (id == 0)) {
                return null;
            }

            int metaObjectLength = _metaFileStream.ReadInt(); /* 4 byte */
            int dataLength = metaObjectLength - 9;

            // Negative lengths are only logged; reading continues. The skip loop then does nothing
            // because its condition is false from the start.
            if ((metaObjectLength < 0) || (dataLength < 0)) {
                String log = Messages.GetString("MetaObjectReader.INCORRECT_METAOBJECT");
                Logger.GetGUILogger().Error(log);
            }

            MetaObject.MetaObject metaObject = null;

            // Ids 1 to 91 index the table. An id whose slot is empty, such as 14, gives null
            // without any log entry, while ids of 92 and above are logged as unknown. In both
            // cases the record is still skipped by the loop below.
            if ((0 < id) && (id < 92)) {
                if (m_MetaObjectArray[id] != null) {
                    // The payload is read into a clone, not into the table entry, so later records
                    // with the same id start from the prototype again.
                    metaObject = (MetaObject.MetaObject)m_MetaObjectArray[id].Clone();
                }
            } else {
                String log = Messages.GetString("MetaObjectReader.UNKNOWN_METAOBJECT") + id +
                    " (" + Messages.GetString("MetaObjectReader.LAST_METAOBJECT_ID") + "=" + m_SaveId + ")";
                Logger.GetGUILogger().Error(log);
            }

            if (metaObject != null) {
                // Measured after the nine header bytes, so dataReadLength counts only the payload
                // the object consumed.
                long s = _metaFileStream.Position;

                metaObject.Read(_metaFileStream, dataLength);

                /* derzeit gelesene Länge */
                long dataReadLength = _metaFileStream.Position - s;

                // Reading too little is tolerated: the difference, negative here, is logged and
                // the remaining bytes are skipped below. Reading too much throws, because the
                // stream is already past this record's end and the next record boundary is lost.
                if (dataReadLength < dataLength) {
                    String log = Messages.GetString("MetaObjectReader.READ_TOO_LITTLE") + " " + id + ": " + (dataReadLength - dataLength);
                    Logger.GetGUILogger().Error(log);
                } else if (dataReadLength > dataLength) {
                    throw new MetaObjectException(Messages.GetString("MetaObjectReader.READ_TOO_MUCH") + " " + id + ": " + (dataReadLength - dataLength) + "\n");
                }
            }

            // Consumes bytes until the distance from start reaches the declared length. For
            // example, with length 49 and a CmoBitmapWin payload, the 5 header bytes plus 40 data
            // bytes leave 4 to skip. For a null object the whole rest of the record is skipped.
            for (long i = _metaFileStream.Position - start; metaObjectLength > i; i++) {
                _metaFileStream.ReadByte();
            }

            // Updated for every record that got past the end-marker check, including unknown ones.
            m_SaveId = id;

            return metaObject;
        }

        /// <summary>
        /// Returns null both at the end marker and for records with an unknown or unassigned id, so
        /// a null alone does not tell the caller the stream has ended.
        /// </summary>
        internal MetaObject.MetaObject ReadObject() {
            MetaObject.MetaObject metaObject = null;
            metaObject = Read();

            return metaObject;
        }

        private void InitializeMetaObjectArray() {
            if (m_MetaObjectArray[0] != null) {
                return;
            }

            // Walks all 92 slots and assigns one prototype per listed id. The cases are not in
            // numeric order, but each id appears once, and ids without a case (0, 14 to 19, 25, 31
            // and others) stay null.
            for (int i = 0; i < m_MetaObjectArray.Length; i++) {
                switch (i) {
                    case 1: m_MetaObjectArray[i] = new CmoWriteText(); break;
                    case 2: m_MetaObjectArray[i] = new CmoLogFont(); break;
                    case 3: m_MetaObjectArray[i] = new CmoMoveTo(); break;
                    case 4: m_MetaObjectArray[i] = new CmoDrawLineTo(); break;
                    case 5: m_MetaObjectArray[i] = new CmoShowbitmap(); break;
                    // Id 6 is the CmoBitmapWin record whose payload Read measures against
                    // dataLength.
                    case 6: m_MetaObjectArray[i] = new CmoBitmapWin(); break;
                    case 7: m_MetaObjectArray[i] = new CmoBitmapWinColor(); break;
                    case 8: m_MetaObjectArray[i] = new CmoBitmapBinaer(); break;
                    case 9: m_MetaObjectArray[i] = new CmoStartPage(); break;
                    case 10: m_MetaObjectArray[i] = new CmoUseFont(); break;
                    case 11: m_MetaObjectArray[i] = new CmoFillRect(); break;
                    case 12: m_MetaObjectArray[i] = new CmoFrameRect(); break;
                    case 13: m_MetaObjectArray[i] = new CmoXYOffset(); break;
                    case 20: m_MetaObjectArray[i] = new CmoBitmapPfad(); break;
                    case 21: m_MetaObjectArray[i] = new CmoMetaFilePfad(); break;
                    case 22: m_MetaObjectArray[i] = new CmoMetaFileObject(); break;
                    case 23: m_MetaObjectArray[i] = new CmoPatbltObject(); break;
                    case 24: m_MetaObjectArray[i] = new CmoTextColor(); break;
                    case 26: m_MetaObjectArray[i] = new CmoEllipse(); break;
                    case 27: m_MetaObjectArray[i] = new CmoPolyline(); break;
                    case 48: m_MetaObjectArray[i] = new CmoPolyBezier(); break;
                    case 28: m_MetaObjectArray[i] = new CmoStartDoc2(); break;
                    case 29: m_MetaObjectArray[i] = new CmoNextDocu(); break;
                    case 30: m_MetaObjectArray[i] = new CmoFilenameO(); break;
                    case 32: m_MetaObjectArray[i] = new CmoHyperlinkObj(); break;
                    case 33: m_MetaObjectArray[i] = new CmoPolygon(); break;
                    case 35: m_MetaObjectArray[i] = new CmoWriteTextRect(); break;
                    case 36: m_MetaObjectArray[i] = new CmoPie(); break;
                    case 38: m_MetaObjectArray[i] = new CmoFormText(); break;
                    case 39: m_MetaObjectArray[i] = new CmoFormCheckBox(); break;
                    case 40: m_MetaObjectArray[i] = new CmoFormDropDownText(); break;
                    case 41: m_MetaObjectArray[i] = new CmoFormDropDownList(); break;
                    case 42: m_MetaObjectArray[i] = new CmoBeginRichEditText(); break;
                    case 43: m_MetaObjectArray[i] = new CmoEndRichEditText(); break;
                    case 44: m_MetaObjectArray[i] = new CmoRtfPassage(); break;
                    case 45: m_MetaObjectArray[i] = new CmoRtfHeader(); break;
                    case 49: m_MetaObjectArray[i] = new CmoJpegBinaer(); break;
                    case 51: m_MetaObjectArray[i] = new CmoBeginPath(); break;
                    case 53: m_MetaObjectArray[i] = new CmoEndSubPath(); break;
                    case 52: m_MetaObjectArray[i] = new CmoEndPath(); break;
                    case 54: m_MetaObjectArray[i] = new CmoUnicodeText(); break;
                    case 55: m_MetaObjectArray[i] = new CmoPolyBezierTo(); break;
                    case 56: m_MetaObjectArray[i] = new CmoPolylineTo(); break;
                    case 57: m_MetaObjectArray[i] = new CmoExtTextOut(); break;
                    case 58: m_MetaObjectArray[i] = new CmoDocProperty(); break;
                    case 59: m_MetaObjectArray[i] = new CmoLogicalFormField(); break;
                    case 60: m_MetaObjectArray[i] = new CmoPhysicalFormField(); break;
                    case 76: m_MetaObjectArray[i] = new CmoPhysicalFormFieldEnd(); break;
                    // Id 61 is CmoGraphicsBlock, whose payload is a single string read with
                    // ReadUTF.
                    case 61: m_MetaObjectArray[i] = new CmoGraphicsBlock(); break;
                    case 77: m_MetaObjectArray[i] = new CmoEMFGraphicsBlock(); break;
                    case 47: m_MetaObjectArray[i] = new CmoElectronicSignature(); break;
                    case 62: m_MetaObjectArray[i] = new CmoBeginFont(); break;
                    case 63: m_MetaObjectArray[i] = new CmoFontChar(); break;
                    case 64: m_MetaObjectArray[i] = new CmoEndFont(); break;
                    case 65: m_MetaObjectArray[i] = new CmoUseCurrentColor(); break;
                    case 68: m_MetaObjectArray[i] = new CmoResetClippingPath(); break;
                    case 69: m_MetaObjectArray[i] = new CmoDocBegin(); break;
                    case 70: m_MetaObjectArray[i] = new CmoDocEnd(); break;
                    case 71: m_MetaObjectArray[i] = new CmoExtTextOut2(); break;
                    case 72: m_MetaObjectArray[i] = new CmoMetaInformation(); break;
                    case 66: m_MetaObjectArray[i] = new CmoBitmapTransparency(); break;
                    case 67: m_MetaObjectArray[i] = new CmoExtTextOutUnicode(); break;
                    case 75: m_MetaObjectArray[i] = new CmoPdfPermissions(); break;
                    case 80: m_MetaObjectArray[i] = new CmoOutline(); break;
                    case 73: m_MetaObjectArray[i] = new CmoAction(); break;
                    case 74: m_MetaObjectArray[i] = new CmoMap(); break;
                    case 79: m_MetaObjectArray[i] = new CmoAnnotation(); break;
                    case 81: m_MetaObjectArray[i] = new CmoEmbeddedFile(); break;
                    case 82: m_MetaObjectArray[i] = new CmoDashPattern(); break;
                    case 83: m_MetaObjectArray[i] = new CmoAlvavexFormfield(); break;
                    case 84: m_MetaObjectArray[i] = new CmoDigitalSignature(); break;
                    case 85: m_MetaObjectArray[i] = new CmoAlvavexLayer(); break;
                    case 86: m_MetaObjectArray[i] = new CmoVariables(); break;
                    case 88: m_MetaObjectArray[i] = new CmoXfdf(); break;
                    case 89: m_MetaObjectArray[i] = new CmoPageInfo(); break;
                    case 90: m_MetaObjectArray[i] = new CmoTextRect(); break;
                    case 91: m_MetaObjectArray[i] = new CmoExternalImage(); break;
                }
            }
        }
    }
}
