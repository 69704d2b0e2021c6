/*
 * Holds one flat, bindable record of nullable amounts, day counts, dates and string account
 * references, with an int id and an int contratoID, and no calculation of its own. Each public
 * property wraps a private backing field. Its setter writes that field and then calls the
 * inherited OnPropertyChanged with the property's name, so anything listening through BindableBase
 * sees every assignment. No property reads, checks or derives another, so related values such as
 * the VL, CL, IL and PA groups can be set independently and in any order.
 */
using Fennetix.Common.Core;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ERP.Entities;

/// <summary>
/// Derives from BindableBase for OnPropertyChanged, which every setter below calls; without that
/// base class none of the setters compile.
/// </summary>
public class nomiresuliquidanomina : BindableBase
{
    /// <summary>
    /// _id and _contratoID are the only non-nullable numbers here, so a new instance reports 0 for
    /// both until they are assigned.
    /// </summary>
    private int _id;
    private int _contratoID;
    /// <summary>
    /// String fields carry no Required or StringLength attributes, so null and empty are both
    /// accepted and nothing in this class checks them.
    /// </summary>
    private string _nomter;
    private string _terceroID;
    /// <summary>
    /// Amounts from here on are decimal? rather than decimal, so null stays distinct from an
    /// explicit 0. C# lifted arithmetic propagates null: (decimal?)null + 5m gives null, not 5.
    /// Callers that total these values need to coalesce first, for example (x ?? 0m).
    /// </summary>
    private decimal? _sueldobasico;
    private decimal? _sueldobasicoperiodo;
    private decimal? _sueldovariable;
    private decimal? _auxtrans;
    private decimal? _promvariable;
    private decimal? _promvariableprimas;
    private decimal? _promvariableSinAuxTrans;
    private decimal? _promvariableSinAuxTransprimas;
    /// <summary>
    /// The valorliq, valorBaseliq and ValorNovedad groups reuse the suffixes VL, CL, IL and PA. PA
    /// has two valorliq fields (1PA and 2PA) but a single valorBaseliqPA and a single
    /// ValorNovedadPA. The groups are related by name only.
    /// </summary>
    private decimal? _valorliqVL;
    private decimal? _valorliqCL;
    private decimal? _valorliqIL;
    private decimal? _valorliq1PA;
    private decimal? _valorliq2PA;
    private decimal? _valorBaseliqVL;
    private decimal? _valorBaseliqCL;
    private decimal? _valorBaseliqIL;
    private decimal? _valorBaseliqPA;
    private decimal? _valorConsolAñosAntVL;
    private decimal? _valorprovVA;
    private decimal? _valorprovPR;
    private decimal? _valorprovCE;
    private decimal? _valorprovIC;
    /// <summary>
    /// Day counts are decimal? rather than int?, so fractional values such as 7.5 are stored
    /// exactly and not truncated.
    /// </summary>
    private decimal? _diasprima1;
    private decimal? _diasprima2;
    private decimal? _diascesantias;
    private decimal? _diasvacaciones;
    private decimal? _diasvacacioneslf;
    /// <summary>
    /// Account identifier strings, stored and returned unchanged. Each property is independent, so
    /// changing one never updates another.
    /// </summary>
    private string _ctasalariopagarID;
    private string _ctaprimapagarID;
    private string _ctavacacionpagarID;
    private string _ctacesantiapagarID;
    private string _ctainterescesantiapagarID;
    private string _ctaliquifinalpagarID;
    private string _ctaprovvaID;
    private string _ctaprovceID;
    private string _ctaprovicID;
    private string _ctaprovprID;
    private string _ctaAjuVA;
    private string _ctaAjuPR;
    private string _ctaAjuCE;
    private string _ctaAjuIC;
    /// <summary>
    /// Date fields are DateTime? with no Kind handling, so whatever DateTimeKind the caller assigns
    /// is kept as is.
    /// </summary>
    private DateTime? _fechaconsoldesde;
    private DateTime? _fechaconsolhasta;
    private DateTime? _fechaprima1;
    private DateTime? _fechaprima2;
    private DateTime? _fechacesantias;
    private DateTime? _fechavacaciones;
    private DateTime? _fechavacacioneslf;
    /// <summary>
    /// Unlike id and contratoID, these two ints are nullable and may stay null on a saved record.
    /// </summary>
    private int? _areadatosID;
    /// <summary>
    /// nominaID and numcontrato are strings, whereas contratoID is an int, so they can't be
    /// compared with each other directly.
    /// </summary>
    private string _nominaID;
    private string _numcontrato;
    private int? _documentID;
    private decimal? _SalarioAcumMes;
    private decimal? _FactorPrestacionalAcumMes;
    private decimal? _ComisionesLiquidadasMes;
    private decimal? _AcumFonSolP;
    private decimal? _ValorNovedadVL;
    private decimal? _ValorNovedadPA;
    private decimal? _ValorNovedadCL;
    private decimal? _ValorNovedadIL;
    private DateTime? _fechaprom;
    private DateTime? _fechapromprimas;
    private DateTime? _fechafinprom;
    private DateTime? _FechaFinPrima;
    /// <summary>
    /// Month counts are decimal?, so partial months such as 5.5 are kept.
    /// </summary>
    private decimal? _mesespromprimas;
    private decimal? _mesesprom;
    private decimal? _ValorAuxTransVacas;

    /// <summary>
    /// Leaves every field at its default: 0 for the two ints and null for strings and all nullable
    /// members.
    /// </summary>
    public nomiresuliquidanomina()
    {

    }
    /// <summary>
    /// Runs the parameterless constructor first and then stores the delegate. Instances built
    /// without this overload keep LazyLoader null.
    /// </summary>
    public nomiresuliquidanomina(Action<object, string> lazyLoader): this()
    {
        LazyLoader = lazyLoader;
    }
    /// <summary>
    /// Private, so only this class can read or replace the delegate; its only assignment is in the
    /// constructor above.
    /// </summary>
    private Action<object, string> LazyLoader { get; set; }

    /// <summary>
    /// [Editable(false)] only informs DataAnnotations-aware consumers. The setter stays public and
    /// still raises the change event when called.
    /// </summary>
    [Editable(false)]
    public int id
    {
        get => _id;
        // No equality check precedes the notification, so assigning the value the field already
        // holds still raises OnPropertyChanged.
        set
        {
            _id = value;
            // The literal has to match the property name exactly. If the property is renamed and
            // the string isn't, listeners receive a name that no longer exists.
            OnPropertyChanged("id");
        }
    }
    public int contratoID
    {
        get => _contratoID;
        set
        {
            _contratoID = value;
            OnPropertyChanged("contratoID");
        }
    }
    public string nomter
    {
        get => _nomter;
        set
        {
            _nomter = value;
            OnPropertyChanged("nomter");
        }
    }
    public string terceroID
    {
        get => _terceroID;
        set
        {
            _terceroID = value;
            OnPropertyChanged("terceroID");
        }
    }
    /// <summary>
    /// sueldobasico and sueldobasicoperiodo are separate fields; setting one leaves the other
    /// unchanged.
    /// </summary>
    public decimal? sueldobasico
    {
        get => _sueldobasico;
        set
        {
            _sueldobasico = value;
            OnPropertyChanged("sueldobasico");
        }
    }
    public decimal? sueldobasicoperiodo
    {
        get => _sueldobasicoperiodo;
        set
        {
            _sueldobasicoperiodo = value;
            OnPropertyChanged("sueldobasicoperiodo");
        }
    }
    public decimal? sueldovariable
    {
        get => _sueldovariable;
        set
        {
            _sueldovariable = value;
            OnPropertyChanged("sueldovariable");
        }
    }
    public decimal? auxtrans
    {
        get => _auxtrans;
        set
        {
            _auxtrans = value;
            OnPropertyChanged("auxtrans");
        }
    }
    public decimal? promvariable
    {
        get => _promvariable;
        set
        {
            _promvariable = value;
            OnPropertyChanged("promvariable");
        }
    }
    public decimal? promvariableprimas
    {
        get => _promvariableprimas;
        set
        {
            _promvariableprimas = value;
            OnPropertyChanged("promvariableprimas");
        }
    }
    public decimal? promvariableSinAuxTrans
    {
        get => _promvariableSinAuxTrans;
        set
        {
            _promvariableSinAuxTrans = value;
            OnPropertyChanged("promvariableSinAuxTrans");
        }
    }
    public decimal? promvariableSinAuxTransprimas
    {
        get => _promvariableSinAuxTransprimas;
        set
        {
            _promvariableSinAuxTransprimas = value;
            OnPropertyChanged("promvariableSinAuxTransprimas");
        }
    }
    public decimal? valorliqVL
    {
        get => _valorliqVL;
        set
        {
            _valorliqVL = value;
            OnPropertyChanged("valorliqVL");
        }
    }
    public decimal? valorliqCL
    {
        get => _valorliqCL;
        set
        {
            _valorliqCL = value;
            OnPropertyChanged("valorliqCL");
        }
    }
    public decimal? valorliqIL
    {
        get => _valorliqIL;
        set
        {
            _valorliqIL = value;
            OnPropertyChanged("valorliqIL");
        }
    }
    /// <summary>
    /// valorliq1PA and valorliq2PA are separate nullable values, so either can be null while the
    /// other holds an amount.
    /// </summary>
    public decimal? valorliq1PA
    {
        get => _valorliq1PA;
        set
        {
            _valorliq1PA = value;
            OnPropertyChanged("valorliq1PA");
        }
    }
    public decimal? valorliq2PA
    {
        get => _valorliq2PA;
        set
        {
            _valorliq2PA = value;
            OnPropertyChanged("valorliq2PA");
        }
    }
    public decimal? valorBaseliqVL
    {
        get => _valorBaseliqVL;
        set
        {
            _valorBaseliqVL = value;
            OnPropertyChanged("valorBaseliqVL");
        }
    }
    public decimal? valorBaseliqCL
    {
        get => _valorBaseliqCL;
        set
        {
            _valorBaseliqCL = value;
            OnPropertyChanged("valorBaseliqCL");
        }
    }
    public decimal? valorBaseliqIL
    {
        get => _valorBaseliqIL;
        set
        {
            _valorBaseliqIL = value;
            OnPropertyChanged("valorBaseliqIL");
        }
    }
    public decimal? valorBaseliqPA
    {
        get => _valorBaseliqPA;
        set
        {
            _valorBaseliqPA = value;
            OnPropertyChanged("valorBaseliqPA");
        }
    }
    /// <summary>
    /// The name contains the non-ASCII letter ñ, and the OnPropertyChanged literal must contain the
    /// same character for name-based bindings to match.
    /// </summary>
    public decimal? valorConsolAñosAntVL
    {
        get => _valorConsolAñosAntVL;
        set
        {
            _valorConsolAñosAntVL = value;
            OnPropertyChanged("valorConsolAñosAntVL");
        }
    }
    public decimal? valorprovVA
    {
        get => _valorprovVA;
        set
        {
            _valorprovVA = value;
            OnPropertyChanged("valorprovVA");
        }
    }
    public decimal? valorprovPR
    {
        get => _valorprovPR;
        set
        {
            _valorprovPR = value;
            OnPropertyChanged("valorprovPR");
        }
    }
    public decimal? valorprovCE
    {
        get => _valorprovCE;
        set
        {
            _valorprovCE = value;
            OnPropertyChanged("valorprovCE");
        }
    }
    public decimal? valorprovIC
    {
        get => _valorprovIC;
        set
        {
            _valorprovIC = value;
            OnPropertyChanged("valorprovIC");
        }
    }
    public decimal? diasprima1
    {
        get => _diasprima1;
        set
        {
            _diasprima1 = value;
            OnPropertyChanged("diasprima1");
        }
    }
    public decimal? diasprima2
    {
        get => _diasprima2;
        set
        {
            _diasprima2 = value;
            OnPropertyChanged("diasprima2");
        }
    }
    public decimal? diascesantias
    {
        get => _diascesantias;
        set
        {
            _diascesantias = value;
            OnPropertyChanged("diascesantias");
        }
    }
    public decimal? diasvacaciones
    {
        get => _diasvacaciones;
        set
        {
            _diasvacaciones = value;
            OnPropertyChanged("diasvacaciones");
        }
    }
    /// <summary>
    /// diasvacacioneslf pairs by name with fechavacacioneslf further down, but neither setter
    /// touches the other.
    /// </summary>
    public decimal? diasvacacioneslf
    {
        get => _diasvacacioneslf;
        set
        {
            _diasvacacioneslf = value;
            OnPropertyChanged("diasvacacioneslf");
        }
    }
    public string ctasalariopagarID
    {
        get => _ctasalariopagarID;
        set
        {
            _ctasalariopagarID = value;
            OnPropertyChanged("ctasalariopagarID");
        }
    }
    public string ctaprimapagarID
    {
        get => _ctaprimapagarID;
        set
        {
            _ctaprimapagarID = value;
            OnPropertyChanged("ctaprimapagarID");
        }
    }
    public string ctavacacionpagarID
    {
        get => _ctavacacionpagarID;
        set
        {
            _ctavacacionpagarID = value;
            OnPropertyChanged("ctavacacionpagarID");
        }
    }
    public string ctacesantiapagarID
    {
        get => _ctacesantiapagarID;
        set
        {
            _ctacesantiapagarID = value;
            OnPropertyChanged("ctacesantiapagarID");
        }
    }
    public string ctainterescesantiapagarID
    {
        get => _ctainterescesantiapagarID;
        set
        {
            _ctainterescesantiapagarID = value;
            OnPropertyChanged("ctainterescesantiapagarID");
        }
    }
    public string ctaliquifinalpagarID
    {
        get => _ctaliquifinalpagarID;
        set
        {
            _ctaliquifinalpagarID = value;
            OnPropertyChanged("ctaliquifinalpagarID");
        }
    }
    public string ctaprovvaID
    {
        get => _ctaprovvaID;
        set
        {
            _ctaprovvaID = value;
            OnPropertyChanged("ctaprovvaID");
        }
    }
    public string ctaprovceID
    {
        get => _ctaprovceID;
        set
        {
            _ctaprovceID = value;
            OnPropertyChanged("ctaprovceID");
        }
    }
    public string ctaprovicID
    {
        get => _ctaprovicID;
        set
        {
            _ctaprovicID = value;
            OnPropertyChanged("ctaprovicID");
        }
    }
    public string ctaprovprID
    {
        get => _ctaprovprID;
        set
        {
            _ctaprovprID = value;
            OnPropertyChanged("ctaprovprID");
        }
    }
    public string ctaAjuVA
    {
        get => _ctaAjuVA;
        set
        {
            _ctaAjuVA = value;
            OnPropertyChanged("ctaAjuVA");
        }
    }
    public string ctaAjuPR
    {
        get => _ctaAjuPR;
        set
        {
            _ctaAjuPR = value;
            OnPropertyChanged("ctaAjuPR");
        }
    }
    public string ctaAjuCE
    {
        get => _ctaAjuCE;
        set
        {
            _ctaAjuCE = value;
            OnPropertyChanged("ctaAjuCE");
        }
    }
    public string ctaAjuIC
    {
        get => _ctaAjuIC;
        set
        {
            _ctaAjuIC = value;
            OnPropertyChanged("ctaAjuIC");
        }
    }
    /// <summary>
    /// Neither setter checks that fechaconsoldesde is not later than fechaconsolhasta, so the
    /// caller must keep that order if it is required.
    /// </summary>
    public DateTime? fechaconsoldesde
    {
        get => _fechaconsoldesde;
        set
        {
            _fechaconsoldesde = value;
            OnPropertyChanged("fechaconsoldesde");
        }
    }
    public DateTime? fechaconsolhasta
    {
        get => _fechaconsolhasta;
        set
        {
            _fechaconsolhasta = value;
            OnPropertyChanged("fechaconsolhasta");
        }
    }
    public DateTime? fechaprima1
    {
        get => _fechaprima1;
        set
        {
            _fechaprima1 = value;
            OnPropertyChanged("fechaprima1");
        }
    }
    public DateTime? fechaprima2
    {
        get => _fechaprima2;
        set
        {
            _fechaprima2 = value;
            OnPropertyChanged("fechaprima2");
        }
    }
    public DateTime? fechacesantias
    {
        get => _fechacesantias;
        set
        {
            _fechacesantias = value;
            OnPropertyChanged("fechacesantias");
        }
    }
    public DateTime? fechavacaciones
    {
        get => _fechavacaciones;
        set
        {
            _fechavacaciones = value;
            OnPropertyChanged("fechavacaciones");
        }
    }
    public DateTime? fechavacacioneslf
    {
        get => _fechavacacioneslf;
        set
        {
            _fechavacacioneslf = value;
            OnPropertyChanged("fechavacacioneslf");
        }
    }
    public int? areadatosID 
    {
        get => _areadatosID;
        set
        {
            _areadatosID = value;
            OnPropertyChanged("areadatosID");
        }
    }
    public string nominaID 
    {
        get => _nominaID;
        set
        {
            // The statement has two spaces before the equals sign, but it is an ordinary
            // assignment and behaves like every other setter.
            _nominaID  = value;
            OnPropertyChanged("nominaID");
        }
    }
    public string numcontrato
    {
        get => _numcontrato;
        set
        {
            _numcontrato = value;
            OnPropertyChanged("numcontrato");
        }
    }
    public int? documentID 
    {
        get => _documentID;
        set
        {
            _documentID = value;
            OnPropertyChanged("documentID");
        }
    }
    /// <summary>
    /// Names from here on mix casing, such as SalarioAcumMes and fechaprom. Property names and the
    /// change-notification strings are case-sensitive, so SalarioAcumMes and salarioAcumMes would
    /// be different names.
    /// </summary>
    public decimal? SalarioAcumMes
    {
        get => _SalarioAcumMes;
        set
        {
            _SalarioAcumMes = value;
            OnPropertyChanged("SalarioAcumMes");
        }
    }
    public decimal? FactorPrestacionalAcumMes 
    {
        get => _FactorPrestacionalAcumMes;
        set
        {
            _FactorPrestacionalAcumMes = value;
            OnPropertyChanged("FactorPrestacionalAcumMes");
        }
    }
    public decimal? ComisionesLiquidadasMes 
    {
        get => _ComisionesLiquidadasMes;
        set
        {
            _ComisionesLiquidadasMes = value;
            OnPropertyChanged("ComisionesLiquidadasMes");
        }
    }
    public decimal? AcumFonSolP 
    {
        get => _AcumFonSolP;
        set
        {
            _AcumFonSolP = value;
            OnPropertyChanged("AcumFonSolP");
        }
    }
    public decimal? ValorNovedadVL 
    {
        get => _ValorNovedadVL;
        set
        {
            _ValorNovedadVL = value;
            OnPropertyChanged("ValorNovedadVL");
        }
    }
    public decimal? ValorNovedadPA 
    {
        get => _ValorNovedadPA;
        set
        {
            _ValorNovedadPA = value;
            OnPropertyChanged("ValorNovedadPA");
        }
    }
    public decimal? ValorNovedadCL 
    {
        get => _ValorNovedadCL;
        set
        {
            _ValorNovedadCL = value;
            OnPropertyChanged("ValorNovedadCL");
        }
    }
    public decimal? ValorNovedadIL 
    {
        get => _ValorNovedadIL;
        set
        {
            _ValorNovedadIL = value;
            OnPropertyChanged("ValorNovedadIL");
        }
    }
    public DateTime? fechaprom 
    {
        get => _fechaprom;
        set
        {
            _fechaprom = value;
            OnPropertyChanged("fechaprom");
        }
    }
    public DateTime? fechapromprimas 
    {
        get => _fechapromprimas;
        set
        {
            _fechapromprimas = value;
            OnPropertyChanged("fechapromprimas");
        }
    }
    /// <summary>
    /// fechafinprom and FechaFinPrima differ in casing as well as in name, and the case must be
    /// kept exactly when binding to either one.
    /// </summary>
    public DateTime? fechafinprom 
    {
        get => _fechafinprom;
        set
        {
            _fechafinprom = value;
            OnPropertyChanged("fechafinprom");
        }
    }
    public DateTime? FechaFinPrima 
    {
        get => _FechaFinPrima;
        set
        {
            _FechaFinPrima = value;
            OnPropertyChanged("FechaFinPrima");
        }
    }
    public decimal? mesespromprimas 
    {
        get => _mesespromprimas;
        set
        {
            _mesespromprimas = value;
            OnPropertyChanged("mesespromprimas");
        }
    }
    public decimal? mesesprom 
    {
        get => _mesesprom;
        set
        {
            _mesesprom = value;
            OnPropertyChanged("mesesprom");
        }
    }

    /// <summary>
    /// Stored separately from auxtrans; assigning either one never changes the other.
    /// </summary>
    public decimal? ValorAuxTransVacas 
    {
        get => _ValorAuxTransVacas;
        set
        {
            _ValorAuxTransVacas = value;
            OnPropertyChanged("ValorAuxTransVacas");
        }
    }
}
