/*
 * Resolves fonts for PdfSharp from .ttf files found under one or more folders. At construction,
 * each file name is split at its first dash into a family and a variant, and the variant is mapped
 * to a bold/italic pair. Two case-insensitive indexes then link face names to file paths and
 * families to their styles. ResolveTypeface turns a requested family and style into a face name,
 * falling back to related styles or to the platform resolver. GetFont returns the bytes of the
 * file behind a face name.
 */
using PdfSharp.Fonts;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ERP.Core.Fonts
{
 public class FontResolver : IFontResolver
    {
        /// <summary>
        /// ToList makes a copy, so fonts registered later do not appear in a list already returned.
        /// </summary>
        public IReadOnlyCollection<string> LoadedFamilies => _familyIndex.Keys.ToList();

        /// <summary>
        /// Maps the face name "Family#Variant" to a file path; the first file registered under a
        /// face name keeps it.
        /// </summary>
        private readonly Dictionary<string, string> _faceIndex = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<string, Dictionary<(bool bold, bool italic), string>> _familyIndex =
            new Dictionary<string, Dictionary<(bool bold, bool italic), string>>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Several weights share one style pair. Medium, Light and Regular, for example, all count
        /// as plain and compete for the same slot in a family.
        /// </summary>
        private static readonly Dictionary<string, (bool bold, bool italic)> VariantMap =
            new Dictionary<string, (bool, bool)>(System.StringComparer.OrdinalIgnoreCase)
            {
                { "Regular",       (false, false) },
                { "Bold",          (true,  false) },
                { "Italic",        (false, true)  },
                { "BoldItalic",    (true,  true)  },
                { "Medium",        (false, false) },
                { "SemiBold",      (true,  false) },
                { "Light",         (false, false) },
                { "ExtraBold",     (true,  false) },
                { "Black",         (true,  false) },
                { "MediumItalic",  (false, true)  },
                { "SemiBoldItalic",(true,  true)  },
                { "LightItalic",   (false, true)  },
                { "ExtraBoldItalic",(true, true)  },
                { "BlackItalic",   (true,  true)  },
            };

        public FontResolver(string fontsPath)
        {
            if (!Directory.Exists(fontsPath))
                throw new DirectoryNotFoundException($"Cartella font non trovata: {fontsPath}");

            LoadFromDirectory(fontsPath);
        }

        /// <summary>
        /// Folders are loaded in order, and the first missing folder throws.
        /// </summary>
        public FontResolver(IEnumerable<string> fontsPaths)
        {
            foreach (var path in fontsPaths)
            {
                if (!Directory.Exists(path))
                    throw new DirectoryNotFoundException($"Cartella font non trovata: {path}");

                LoadFromDirectory(path);
            }
        }

        private void LoadFromDirectory(string fontsPath)
        {
            // The search is recursive and picks up only .ttf files.
            var ttfFiles = Directory.GetFiles(fontsPath, "*.ttf", SearchOption.AllDirectories);

            foreach (var filePath in ttfFiles)
            {
                var fileName = Path.GetFileNameWithoutExtension(filePath); // es. "Roboto-BoldItalic"
                // Only the first dash splits the name. "Open-Sans-Bold" gives family "Open" and
                // variant "Sans-Bold", which is not in VariantMap and so counts as regular.
                var dashIndex = fileName.IndexOf('-');

                string familyName;
                string variant;

                if (dashIndex < 0)
                {
                    familyName = fileName;
                    variant = "Regular";
                }
                else
                {
                    familyName = fileName.Substring(0, dashIndex);
                    variant = fileName.Substring(dashIndex + 1);
                }

                RegisterFont(familyName, variant, filePath);
            }
        }

        private void RegisterFont(string familyName, string variant, string filePath)
        {
            // An unknown variant keeps its own face name but takes the plain style slot if that
            // slot is still free.
            if (!VariantMap.TryGetValue(variant, out var style))
                style = (false, false); // fallback Regular

            var faceName = $"{familyName}#{variant}";

            // Indice per faceName -> filePath
            if (!_faceIndex.ContainsKey(faceName))
                _faceIndex[faceName] = filePath;

            // Indice per familyName -> {(bold,italic) -> faceName}
            if (!_familyIndex.ContainsKey(familyName))
                _familyIndex[familyName] = new Dictionary<(bool, bool), string>();

            // The first file for a style wins. If Roboto-Medium is registered before
            // Roboto-Regular, plain Roboto resolves to the Medium face.
            if (!_familyIndex[familyName].ContainsKey(style))
                _familyIndex[familyName][style] = faceName;
        }

        /// <summary>
        /// Tries the exact style, then bold for a bold-italic request, then plain for any styled
        /// request, then any face of the family. For example, a bold request on a family that has
        /// only Italic ends at the Italic face. A family entry is created only as a style is added
        /// to it, so First() always finds one.
        /// </summary>
        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            // 1. Trova la famiglia
            if (_familyIndex.TryGetValue(familyName, out var variants))
            {
                // 2. Prova il match esatto
                var requested = (bold, italic);
                if (variants.TryGetValue(requested, out var exactFace))
                    return new FontResolverInfo(exactFace);

                // 3. Fallback sequenziale
                if (bold && italic && variants.TryGetValue((true, false), out var boldFace))
                    return new FontResolverInfo(boldFace);

                if ((bold || italic) && variants.TryGetValue((false, false), out var regularFace))
                    return new FontResolverInfo(regularFace);

                // 4. Fallback finale: prende la prima variante disponibile
                return new FontResolverInfo(variants.Values.First());
            }

            // 5. Famiglia non registrata: prova PlatformFontResolver di sistema (es. Calibri)
            return PlatformFontResolver.ResolveTypeface(familyName, bold, italic)
                ?? PlatformFontResolver.ResolveTypeface("Calibri", bold, italic);
        }

        /// <summary>
        /// Reads the whole file on every call; unknown face names return null.
        /// </summary>
        public byte[] GetFont(string faceName)
        {
            if (_faceIndex.TryGetValue(faceName, out var filePath))
                return File.ReadAllBytes(filePath);

            return null;
        }
    }
}
