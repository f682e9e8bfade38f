/*
 * Checks that FileFormat.RetrieveFileMediaType turns a file name's extension into a media type:
 * known extensions, in any letter case and behind a full path, give a type that hits the drop
 * masks and sits in exactly one of five groups, while an unknown or missing extension gives no
 * bits in those masks.
 */
using Kies.Common.Util;
using Kies.Interface.Multimedia;
using Xunit;

namespace Kies.Tests
{
    public class FileFormatTests
    {
        // PluginVM.CheckIsVaildFile keeps a dropped file whose type hits any of these masks.
        private const EMediaType DropMasks = EMediaType.EMediaType_ALL_ID_MASK | EMediaType.EMediaType_ALL_EXT_MASK |
            EMediaType.EMediaType_NOT_SUPPORT_MASK | EMediaType.EMediaType_SUPPORT_MASK;

        [Theory]
        [InlineData(@"C:\My.Music\Song.MP3", EMediaGroup.AUDIO)]
        [InlineData("clip.3gp", EMediaGroup.VIDEO)]
        [InlineData("scan.TIFF", EMediaGroup.IMAGE)]
        [InlineData("ring.mid", EMediaGroup.RINGTONE)]
        [InlineData("card.vcf", EMediaGroup.CONTACT)]
        public void KnownExtensionGivesATypeOfItsOneGroupThatADropKeeps(string file, EMediaGroup group)
        {
            EMediaType type = new FileFormat().RetrieveFileMediaType(file);

            // The flags share at least one bit with the masks, so matching any one of the four
            // masks is enough.
            Assert.True((type & DropMasks) > 0);
            // All five groups are checked, so a type that also filled a second group's bits fails
            // as surely as one missing its own.
            foreach (EMediaGroup other in new[] { EMediaGroup.AUDIO, EMediaGroup.VIDEO, EMediaGroup.IMAGE, EMediaGroup.RINGTONE, EMediaGroup.CONTACT })
            {
                // KiesPluginHost.CheckSupportedMediaType's group test.
                Assert.Equal(other == group, ((int)type & (int)other) == (int)other);
            }
        }

        [Theory]
        [InlineData("notes.txt")]
        [InlineData("README")]
        public void UnknownExtensionGivesNoTypeAndADropDropsIt(string file)
        {
            // A name with no extension at all, such as README, must also give no mask bits.
            Assert.Equal((EMediaType)0, new FileFormat().RetrieveFileMediaType(file) & DropMasks);
        }
    }
}
