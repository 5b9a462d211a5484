/*
 * Holds a lazily decoded table of UTF-8 strings together with the contracts of a layout system:
 * behaviour configuration interfaces, a display-area proxy, change observation, tree visiting, a
 * layout presenter, node-type enumerations and behaviour-name constants. The static constructor of
 * EncodedStrings transforms its byte array in place once, before any accessor can read it. Each
 * accessor then decodes its own slice on first call and caches the result by index. Among the
 * display-area contracts, the update monitor is itself a change observer that also takes observer
 * registrations, and visitable tree nodes hand visitors DisplayAreaTreeNode instances.
 */
using global::Ace.Core;
using global::Ace.Layout.Behaviours;
using global::Ace.Layout.DisplayAreas;
using global::Ace.Layout.DisplayAreas.Management;
using global::Ace.Layout.DisplayAreas.Management.Hierarchy;
using global::Ace.Layout.DisplayAreas.Management.Hierarchy.Visitors;
using global::Ace.Layout.DisplayAreas.Management.Observers;
using global::Ace.Layout.Widget;
using global::Ace.Values.LayoutBehaviours;
using System.Runtime.InteropServices;

namespace Ace.Layout.Internal {
	/// <summary>
	/// Serves 33 strings packed end to end in one byte array. Each GetStringN passes a fixed index,
	/// byte offset and byte length to Decode, and each offset is the previous entry's offset plus
	/// its length. For example, entry 1 starts at 17 because entry 0 covers bytes 0 to 16, and the
	/// last entry ends at byte 503 + 4 = 507.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
	internal class EncodedStrings {
		/// <summary>
		/// Rewritten in place by the static constructor, so after type initialisation it holds the
		/// transformed bytes that Decode reads, not the literal values written below.
		/// </summary>
		internal static byte[] encodedBytes;

		/// <summary>
		/// Cache with one slot per accessor; a null slot means that entry has not been decoded yet.
		/// </summary>
		internal static string[] decodedStrings;

		/// <summary>
		/// Reads length bytes from offset as UTF-8, stores the string in slot index and returns it,
		/// so later calls to the same accessor return the cached value without decoding again.
		/// </summary>
		private static string Decode(int index, int offset, int length) {
			string value = global::System.Text.Encoding.UTF8.GetString(EncodedStrings.encodedBytes, offset, length);
			EncodedStrings.decodedStrings[index] = value;
			return value;
		}

		public static string GetString0() {
			// The null-coalescing operator decodes only on the first call and returns the cached
			// slot on every later one.
			return EncodedStrings.decodedStrings[0] ?? EncodedStrings.Decode(0, 0, 17);
		}

		public static string GetString1() {
			return EncodedStrings.decodedStrings[1] ?? EncodedStrings.Decode(1, 17, 6);
		}

		public static string GetString2() {
			return EncodedStrings.decodedStrings[2] ?? EncodedStrings.Decode(2, 23, 6);
		}

		public static string GetString3() {
			return EncodedStrings.decodedStrings[3] ?? EncodedStrings.Decode(3, 29, 5);
		}

		public static string GetString4() {
			return EncodedStrings.decodedStrings[4] ?? EncodedStrings.Decode(4, 34, 6);
		}

		public static string GetString5() {
			return EncodedStrings.decodedStrings[5] ?? EncodedStrings.Decode(5, 40, 15);
		}

		public static string GetString6() {
			return EncodedStrings.decodedStrings[6] ?? EncodedStrings.Decode(6, 55, 6);
		}

		public static string GetString7() {
			return EncodedStrings.decodedStrings[7] ?? EncodedStrings.Decode(7, 61, 17);
		}

		public static string GetString8() {
			return EncodedStrings.decodedStrings[8] ?? EncodedStrings.Decode(8, 78, 3);
		}

		public static string GetString9() {
			return EncodedStrings.decodedStrings[9] ?? EncodedStrings.Decode(9, 81, 11);
		}

		public static string GetString10() {
			return EncodedStrings.decodedStrings[10] ?? EncodedStrings.Decode(10, 92, 14);
		}

		public static string GetString11() {
			return EncodedStrings.decodedStrings[11] ?? EncodedStrings.Decode(11, 106, 6);
		}

		public static string GetString12() {
			return EncodedStrings.decodedStrings[12] ?? EncodedStrings.Decode(12, 112, 5);
		}

		public static string GetString13() {
			// A one-byte entry: offset 117 plus length 1 reaches 118, exactly where entry 14
			// begins.
			return EncodedStrings.decodedStrings[13] ?? EncodedStrings.Decode(13, 117, 1);
		}

		public static string GetString14() {
			return EncodedStrings.decodedStrings[14] ?? EncodedStrings.Decode(14, 118, 9);
		}

		public static string GetString15() {
			return EncodedStrings.decodedStrings[15] ?? EncodedStrings.Decode(15, 127, 24);
		}

		public static string GetString16() {
			return EncodedStrings.decodedStrings[16] ?? EncodedStrings.Decode(16, 151, 1);
		}

		public static string GetString17() {
			return EncodedStrings.decodedStrings[17] ?? EncodedStrings.Decode(17, 152, 24);
		}

		public static string GetString18() {
			return EncodedStrings.decodedStrings[18] ?? EncodedStrings.Decode(18, 176, 29);
		}

		public static string GetString19() {
			return EncodedStrings.decodedStrings[19] ?? EncodedStrings.Decode(19, 205, 8);
		}

		public static string GetString20() {
			return EncodedStrings.decodedStrings[20] ?? EncodedStrings.Decode(20, 213, 8);
		}

		public static string GetString21() {
			return EncodedStrings.decodedStrings[21] ?? EncodedStrings.Decode(21, 221, 24);
		}

		public static string GetString22() {
			return EncodedStrings.decodedStrings[22] ?? EncodedStrings.Decode(22, 245, 26);
		}

		public static string GetString23() {
			return EncodedStrings.decodedStrings[23] ?? EncodedStrings.Decode(23, 271, 26);
		}

		public static string GetString24() {
			return EncodedStrings.decodedStrings[24] ?? EncodedStrings.Decode(24, 297, 38);
		}

		public static string GetString25() {
			return EncodedStrings.decodedStrings[25] ?? EncodedStrings.Decode(25, 335, 18);
		}

		public static string GetString26() {
			return EncodedStrings.decodedStrings[26] ?? EncodedStrings.Decode(26, 353, 20);
		}

		public static string GetString27() {
			return EncodedStrings.decodedStrings[27] ?? EncodedStrings.Decode(27, 373, 37);
		}

		public static string GetString28() {
			return EncodedStrings.decodedStrings[28] ?? EncodedStrings.Decode(28, 410, 6);
		}

		public static string GetString29() {
			// The longest entry, 54 bytes from offset 416; it ends at 470, which is where entry 30
			// starts.
			return EncodedStrings.decodedStrings[29] ?? EncodedStrings.Decode(29, 416, 54);
		}

		public static string GetString30() {
			return EncodedStrings.decodedStrings[30] ?? EncodedStrings.Decode(30, 470, 5);
		}

		public static string GetString31() {
			return EncodedStrings.decodedStrings[31] ?? EncodedStrings.Decode(31, 475, 28);
		}

		public static string GetString32() {
			return EncodedStrings.decodedStrings[32] ?? EncodedStrings.Decode(32, 503, 4);
		}

		/// <summary>
		/// The runtime runs this once, before the type is first used, so the array is already
		/// transformed when any accessor reaches Decode.
		/// </summary>
		static EncodedStrings() {
			// The size must equal the highest accessor index plus one; adding a GetString33 would
			// index past the end unless this grows to 34.
			EncodedStrings.decodedStrings = new string[33];
			EncodedStrings.encodedBytes = new byte[] {
	238,
	194,
	219,
	217,
	194,
	206,
	213,
	236,
	208,
	198,
	193,
	210,
	246,
	213,
	203,
	221,
	195,
	137,
	213,
	243,
	138,
	247,
	210,
	137,
	224,
	246,
	228,
	252,
	253,
	213,
	247,
	219,
	217,
	210,
	185,
	239,
	230,
	234,
	199,
	229,
	207,
	226,
	238,
	232,
	224,
	226,
	247,
	241,
	204,
	254,
	234,
	234,
	247,
	240,
	242,
	217,
	193,
	251,
	241,
	227,
	230,
	219,
	253,
	247,
	152,
	138,
	154,
	144,
	190,
	157,
	131,
	157,
	135,
	145,
	148,
	136,
	131,
	148,
	165,
	149,
	147,
	178,
	150,
	144,
	138,
	150,
	157,
	145,
	155,
	128,
	149,
	131,
	183,
	148,
	128,
	156,
	165,
	165,
	155,
	172,
	188,
	185,
	165,
	174,
	167,
	176,
	187,
	241,
	252,
	159,
	252,
	184,
	237,
	151,
	172,
	184,
	147,
	241,
	137,
	147,
	155,
	130,
	133,
	148,
	137,
	158,
	144,
	133,
	107,
	121,
	109,
	103,
	122,
	112,
	104,
	100,
	113,
	115,
	108,
	96,
	127,
	120,
	101,
	119,
	127,
	122,
	103,
	119,
	127,
	114,
	121,
	98,
	119,
	107,
	100,
	116,
	100,
	121,
	117,
	121,
	85,
	66,
	70,
	93,
	75,
	72,
	94,
	76,
	86,
	76,
	82,
	94,
	72,
	70,
	73,
	64,
	95,
	86,
	90,
	92,
	90,
	91,
	89,
	89,
	77,
	86,
	72,
	69,
	83,
	69,
	90,
	84,
	38,
	52,
	33,
	39,
	58,
	42,
	43,
	63,
	35,
	55,
	41,
	46,
	40,
	28,
	84,
	24,
	33,
	0,
	73,
	4,
	35,
	50,
	25,
	25,
	27,
	18,
	4,
	30,
	4,
	51,
	61,
	38,
	26,
	7,
	9,
	16,
	17,
	14,
	30,
	8,
	3,
	28,
	19,
	21,
	7,
	19,
	1,
	26,
	27,
	31,
	28,
	28,
	26,
	27,
	21,
	14,
	2,
	31,
	17,
	8,
	9,
	22,
	6,
	16,
	235,
	244,
	251,
	253,
	239,
	251,
	233,
	242,
	247,
	243,
	228,
	224,
	242,
	226,
	224,
	225,
	243,
	232,
	232,
	245,
	255,
	230,
	227,
	252,
	224,
	246,
	241,
	238,
	229,
	227,
	245,
	225,
	207,
	212,
	218,
	204,
	195,
	192,
	218,
	200,
	198,
	199,
	201,
	210,
	214,
	203,
	197,
	220,
	197,
	218,
	202,
	220,
	223,
	192,
	221,
	222,
	198,
	218,
	223,
	223,
	201,
	199,
	198,
	218,
	186,
	174,
	186,
	189,
	167,
	170,
	191,
	178,
	183,
	179,
	164,
	160,
	178,
	162,
	160,
	183,
	191,
	184,
	183,
	183,
	184,
	182,
	187,
	168,
	160,
	182,
	175,
	166,
	191,
	179,
	179,
	176,
	158,
	143,
	129,
	154,
	158,
	131,
	141,
	148,
	157,
	130,
	146,
	132,
	135,
	152,
	145,
	149,
	158,
	154,
	140,
	156,
	154,
	155,
	181,
	174,
	162,
	191,
	177,
	168,
	246,
	150,
	166,
	176,
	75,
	11,
	123,
	93,
	79,
	91,
	73,
	13,
	70,
	76,
	69,
	82,
	72,
	0,
	80,
	5,
	95,
	67,
	81,
	74,
	74,
	5,
	28,
	70,
	2,
	78,
	124,
	80,
	79,
	88,
	65,
	65,
	93,
	98,
	108,
	110,
	107,
	123,
	44,
	100,
	108,
	35,
	100,
	104,
	117,
	119,
	104,
	100,
	99,
	59,
	121,
	107,
	123,
	126,
	60,
	58,
	105,
	35,
	109,
	54,
	54,
	114,
	122,
	118,
	5,
	30,
	6,
	29,
	11,
	29,
	9,
	9,
	66,
	2,
	14,
	65,
	3,
	21,
	22,
	10,
	8,
	65,
	88,
	2,
	79,
	2,
	14,
	18,
	29,
	7,
	94,
	53,
	31,
	4,
	4,
	25,
	43,
	50,
	9,
	59,
	43,
	46,
	1,
	44,
	44,
	34,
	39,
	36,
	43,
	34,
	42,
	49,
	9,
	62,
	42,
	47,
	55,
	60,
	57,
	15,
	29,
	28,
	4
};
			// Each byte is XORed with its position and with 170. The cast to byte keeps only the
			// low eight bits, so from position 256 on the mask repeats. For example, position 300
			// uses the same mask as position 44, which is 44 ^ 170 = 134. Bytes appended here must
			// be stored already XORed with their own position and 170.
			for (int i = 0; i < EncodedStrings.encodedBytes.Length; i++) {
				EncodedStrings.encodedBytes[i] = (byte)(EncodedStrings.encodedBytes[i] ^ i ^ 170);
			}
		}
	}
}

namespace Ace.Layout.Behaviours {
    /// <summary>
    /// Base contract for node behaviour settings; each derived configuration interface below
    /// inherits this name and adds one setting on top of it.
    /// </summary>
    public interface ILayoutNodeBehaviourConfiguration {
        [ScriptName(PreserveCase = true)]
        string BehaviourProcessorName { get; }
    }
}

namespace Ace.Layout.Behaviours {
    /// <summary>
    /// Adds an integer OffsetStart to the behaviour name; nothing here limits its range.
    /// </summary>
    public interface IBodyScrollableNodeBehaviourConfiguration : ILayoutNodeBehaviourConfiguration {
        [ScriptName(PreserveCase = true)]
        int OffsetStart { get; }
    }
}

namespace Ace.Layout.Behaviours {
    /// <summary>
    /// Adds one axis value, of type AxisEnum, alongside the inherited behaviour name.
    /// </summary>
    public interface IPageAnchorNodeBehaviourConfiguration : ILayoutNodeBehaviourConfiguration {
        [ScriptName(PreserveCase = true)]
        AxisEnum AnchorAxis { get; }
    }
}

namespace Ace.Layout.Behaviours {
    /// <summary>
    /// Same shape as the page-anchor configuration, with its single AxisEnum value named Direction.
    /// </summary>
    public interface IScrollableNodeBehaviourConfiguration : ILayoutNodeBehaviourConfiguration {
        [ScriptName(PreserveCase = true)]
        AxisEnum Direction { get; }
    }
}

namespace Ace.Layout.DisplayAreas {
    /// <summary>
    /// Members take implicit values in order, Application = 0 and Stateless = 1, so reordering them
    /// changes any stored numeric value.
    /// </summary>
    public enum DisplayAreaTypeEnum {
        Application,
        Stateless
    }
}

namespace Ace.Layout.DisplayAreas {
    /// <summary>
    /// Reads and writes display-area states by name, and also exposes the tree and the full array
    /// of states.
    /// </summary>
    public interface IDisplayAreasProxy {
        DisplayAreaTree DisplayAreaTree { get; }

        DisplayAreaState[] DisplayAreas { get; }

        void SetDisplayAreaState(DisplayAreaState displayAreaState);

        void RemoveDisplayAreaState(string displayAreaName);

        DisplayAreaState GetDisplayAreaState(string displayAreaName);

        bool ContainsDisplayArea(string displayAreaName);
    }
}

namespace Ace.Layout.DisplayAreas.Management {
    /// <summary>
    /// Observes changes through the inherited DisplayAreaUpdated and also accepts registration and
    /// removal of other observers.
    /// </summary>
    public interface IDisplayAreaUpdateMonitor : IDisplayAreaChangeObserver {
        void Add(IDisplayAreaChangeObserver observer);

        void Remove(IDisplayAreaChangeObserver observer);
    }
}

namespace Ace.Layout.DisplayAreas.Management.Hierarchy {
    /// <summary>
    /// Paired with IDisplayAreaNodeVisitor: Accept takes the visitor, whose single Visit method is
    /// typed to DisplayAreaTreeNode.
    /// </summary>
    public interface IVisitableDisplayAreaNode {
        void Accept(IDisplayAreaNodeVisitor visitor);
    }
}

namespace Ace.Layout.DisplayAreas.Management.Hierarchy.Visitors {
    /// <summary>
    /// Visit accepts only DisplayAreaTreeNode, so every visitor works against that concrete node
    /// type rather than against IVisitableDisplayAreaNode.
    /// </summary>
    public interface IDisplayAreaNodeVisitor {
        void Visit(DisplayAreaTreeNode node);
    }
}

namespace Ace.Layout.DisplayAreas.Management.Observers {
    /// <summary>
    /// Receives the DisplayAreaState that changed; IDisplayAreaUpdateMonitor extends this
    /// interface.
    /// </summary>
    public interface IDisplayAreaChangeObserver {
        void DisplayAreaUpdated(DisplayAreaState displayArea);
    }
}

namespace Ace.Layout.Widget {
    /// <summary>
    /// Receives the whole LayoutModel in one call to set the layout up.
    /// </summary>
    public interface ILayoutWidgetPresenter {
        void InitialiseLayout(global::Ace.Layout.Widget.Nodes.LayoutModel model);
    }
}

namespace Ace.Layout.Widget {
    /// <summary>
    /// Callback shape that takes one LayoutNodeModel at a time, for code that walks a layout model
    /// node by node.
    /// </summary>
    public delegate void LayoutModelTraversalVisitorDelegate(global::Ace.Layout.Widget.Nodes.LayoutNodeModel node);
}

namespace Ace.Layout.Widget {
    /// <summary>
    /// Implicit values run from Node = 0 to Page = 4 in declaration order, so inserting a member
    /// shifts the values after it.
    /// </summary>
    public enum LayoutNodeTypeEnum {
        Node,
        Layout,
        DisplayArea,
        Application,
        Page
    }
}

namespace Ace.Values.LayoutBehaviours {
    /// <summary>
    /// Each constant's value equals its own name. Because they are const, their values are copied
    /// into callers when those are compiled, so changing one requires rebuilding every caller.
    /// </summary>
    public static class LayoutNodeBehavioursValueObject {
        public const string PAGE_ANCHOR_LAYOUT_NODE_BEHAVIOUR = "PAGE_ANCHOR_LAYOUT_NODE_BEHAVIOUR";

        public const string SCROLLABLE_LAYOUT_NODE_BEHAVIOUR = "SCROLLABLE_LAYOUT_NODE_BEHAVIOUR";

        public const string BODY_SCROLLABLE_LAYOUT_NODE_BEHAVIOUR = "BODY_SCROLLABLE_LAYOUT_NODE_BEHAVIOUR";
    }
}
