/*
 * Maps ISO currency codes to display symbols using .NET RegionInfo data. The static constructor
 * fills SymbolsByCode once, keeping the first region seen for each code, and GetSymbol reads that
 * map. TryGetCurrencySymbol does not use the map and rescans every non-neutral culture on each
 * call.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public static class CurrencyCodeMapper
{
    private static readonly Dictionary<string, string> SymbolsByCode = new Dictionary<string, string>();

    static CurrencyCodeMapper()
    {
        // Cultures whose RegionInfo cannot be built are skipped, as in TryGetCurrencySymbol.
        IEnumerable<RegionInfo> allRegionInfo =  CultureInfo.GetCultures(CultureTypes.SpecificCultures).Select(x => {
                try { return new RegionInfo(x.Name); } catch { return null; }
            }).Where(ri => ri != null);
         
        foreach(var regionInfo in allRegionInfo)
        { 
            // Several regions share a currency code, so only the first symbol found is kept; a
            // plain Add would throw on the repeated key.
            if (!SymbolsByCode.ContainsKey(regionInfo.ISOCurrencySymbol))
            {
                SymbolsByCode.Add( regionInfo.ISOCurrencySymbol , regionInfo.CurrencySymbol );
            }
        } 
    }

    public static bool TryGetCurrencySymbol(string ISOCurrencySymbol, out string symbol)
    {
        symbol = CultureInfo.GetCultures(CultureTypes.AllCultures)
            .Where(c => !c.IsNeutralCulture)
            .Select(culture => {
                try {
                    return new RegionInfo(culture.Name);
                }
                catch{
                    return null;
                }
            })
            .Where(ri => ri != null && ri.ISOCurrencySymbol == ISOCurrencySymbol)
            .Select(ri => ri.CurrencySymbol)
            .FirstOrDefault()
        ;
        return symbol != null;
    }
    public static string GetSymbol(string code)
    {
        // The Dictionary indexer throws KeyNotFoundException for a code no region uses, and
        // ArgumentNullException for null.
        return SymbolsByCode[code];
    }
}
