/*
 * Defines an entity with many scalar settings, eleven related collections and six single
 * references, all built on one pattern. Scalar setters store the value and raise a change
 * notification, navigation getters call the Load extension with the lazyLoader delegate, and
 * navigation setters only write the backing field. The parameterless constructor seeds every
 * collection with an empty HashSet, and the delegate constructor chains to it before attaching the
 * loader. GetNombreVariable is the only behaviour beyond data: it reads a value through the lazily
 * loaded formula reference.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;


namespace ERP.Entities
{
    public class conceptonomina : BindableBase
    {
        private string _codigo;
        private string _tipo;
        private string _clase;
        private string _subclase;
        private string _nombre;
        /// <summary>
        /// formulaID is a non-nullable int, so the formula reference always has a key to pass to
        /// Load; an unset value is 0.
        /// </summary>
        private int _formulaID;
        private string _ccostoID;
        private string _terceroID;
        private string _tipofondo;
        private string _varbase;
        private string _varporcen;
        /// <summary>
        /// coddianID and coddianID2 are separate nullable keys to the same coddian type, and each
        /// feeds only its own navigation property below. Swapping them would load the other record.
        /// </summary>
        private int? _coddianID;
        private bool _ajustemensual;
        private bool _esdiaslab;
        private int? _coddianID2;
        private int _empresaID;
        private bool _aplicaporausentismo;
        private string _conceptosdependientes;
        private bool _aplicarredondeoparticular;
        private string _formulaparticularredondeo;
        private int _factorparticularredondeo;
        private bool _aplicarredondeoparticularbase;
        private string _formulaparticularredondeobase;
        private int _factorparticularredondeobase;
        private bool _exportplantillanovedades;
        private string _nota;
        private bool _exportplantillaconcefijos;
        private ICollection<coddianvalor> _coddianvalores;
        private ICollection<conceptofijo> _conceptofijos;
        private ICollection<conceptonov> _conceptonov;
        private ICollection<conceptoretecod> _conceptoretecodes;
        /// <summary>
        /// Two fields with the same element type, told apart only by their suffixes. Each has its
        /// own set and its own navigation property, so rows added to one never appear in the other.
        /// </summary>
        private ICollection<conceptosporausentismo> _conceptosporausentismos_conceptoausentismoID;
        private ICollection<conceptosporausentismo> _conceptosporausentismos_conceptoID;
        private ICollection<ctasconceptonomi> _ctasconceptonomis;
        private ICollection<itnomi> _itnomis;
        /// <summary>
        /// As with the pair above, these two novedad collections are independent fields with
        /// independent sets.
        /// </summary>
        private ICollection<novedad> _novedades_conceptonominaID;
        private ICollection<novedad> _novedades_conceptonominaID2;
        private ICollection<tipodoc> _tipodocs;
        private ccosto _ccosto;
        private coddian _coddian_coddianID;
        private coddian _coddian_coddianID2;
        private empresa _empresa;
        private formula _formula;
        private tercero _tercero;

        /// <summary>
        /// Runs the parameterless constructor first, so all eleven sets exist before the loader is
        /// stored.
        /// </summary>
        public conceptonomina(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Null when the parameterless constructor was used alone; every navigation getter then
        /// hands Load a null delegate.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// codigo is the value other entities hold as their key to this one; conceptofijo pairs its
        /// conceptonominaID with it.
        /// </summary>
        public string codigo { get => _codigo; set { _codigo = value; OnPropertyChanged(nameof(codigo)); } }
        public string tipo { get => _tipo; set { _tipo = value; OnPropertyChanged(nameof(tipo)); } }
        public string clase { get => _clase; set { _clase = value; OnPropertyChanged(nameof(clase)); } }
        public string subclase { get => _subclase; set { _subclase = value; OnPropertyChanged(nameof(subclase)); } }
        public string nombre { get => _nombre; set { _nombre = value; OnPropertyChanged(nameof(nombre)); } }
        public int formulaID { get => _formulaID; set { _formulaID = value; OnPropertyChanged(nameof(formulaID)); } }
        public string ccostoID { get => _ccostoID; set { _ccostoID = value; OnPropertyChanged(nameof(ccostoID)); } }
        public string terceroID { get => _terceroID; set { _terceroID = value; OnPropertyChanged(nameof(terceroID)); } }
        public string tipofondo { get => _tipofondo; set { _tipofondo = value; OnPropertyChanged(nameof(tipofondo)); } }
        public string varbase { get => _varbase; set { _varbase = value; OnPropertyChanged(nameof(varbase)); } }
        public string varporcen { get => _varporcen; set { _varporcen = value; OnPropertyChanged(nameof(varporcen)); } }
        public int? coddianID { get => _coddianID; set { _coddianID = value; OnPropertyChanged(nameof(coddianID)); } }
        public bool ajustemensual { get => _ajustemensual; set { _ajustemensual = value; OnPropertyChanged(nameof(ajustemensual)); } }
        public bool esdiaslab { get => _esdiaslab; set { _esdiaslab = value; OnPropertyChanged(nameof(esdiaslab)); } }
        public int? coddianID2 { get => _coddianID2; set { _coddianID2 = value; OnPropertyChanged(nameof(coddianID2)); } }
        public int empresaID { get => _empresaID; set { _empresaID = value; OnPropertyChanged(nameof(empresaID)); } }
        public bool aplicaporausentismo { get => _aplicaporausentismo; set { _aplicaporausentismo = value; OnPropertyChanged(nameof(aplicaporausentismo)); } }
        public string conceptosdependientes { get => _conceptosdependientes; set { _conceptosdependientes = value; OnPropertyChanged(nameof(conceptosdependientes)); } }
        /// <summary>
        /// Each rounding flag, formula text and factor is stored independently; nothing in this
        /// class checks that a formula is present when its flag is set.
        /// </summary>
        public bool aplicarredondeoparticular { get => _aplicarredondeoparticular; set { _aplicarredondeoparticular = value; OnPropertyChanged(nameof(aplicarredondeoparticular)); } }
        public string formulaparticularredondeo { get => _formulaparticularredondeo; set { _formulaparticularredondeo = value; OnPropertyChanged(nameof(formulaparticularredondeo)); } }
        public int factorparticularredondeo { get => _factorparticularredondeo; set { _factorparticularredondeo = value; OnPropertyChanged(nameof(factorparticularredondeo)); } }
        public bool aplicarredondeoparticularbase { get => _aplicarredondeoparticularbase; set { _aplicarredondeoparticularbase = value; OnPropertyChanged(nameof(aplicarredondeoparticularbase)); } }
        public string formulaparticularredondeobase { get => _formulaparticularredondeobase; set { _formulaparticularredondeobase = value; OnPropertyChanged(nameof(formulaparticularredondeobase)); } }
        public int factorparticularredondeobase { get => _factorparticularredondeobase; set { _factorparticularredondeobase = value; OnPropertyChanged(nameof(factorparticularredondeobase)); } }
        public bool exportplantillanovedades { get => _exportplantillanovedades; set { _exportplantillanovedades = value; OnPropertyChanged(nameof(exportplantillanovedades)); } }
        public string nota { get => _nota; set { _nota = value; OnPropertyChanged(nameof(nota)); } }
        public bool exportplantillaconcefijos { get => _exportplantillaconcefijos; set { _exportplantillaconcefijos = value; OnPropertyChanged(nameof(exportplantillaconcefijos)); } }

        /// <summary>
        /// Collection getters pass only the backing field, with no key arguments, unlike the single
        /// references further down.
        /// </summary>
        public virtual ICollection<coddianvalor> coddianvalores
        {
            get => LazyLoader.Load(this, ref _coddianvalores);
            set => _coddianvalores = value;
        }

        public virtual ICollection<conceptofijo> conceptofijos
        {
            get => LazyLoader.Load(this, ref _conceptofijos);
            set => _conceptofijos = value;
        }

        public virtual ICollection<conceptonov> conceptonov
        {
            get => LazyLoader.Load(this, ref _conceptonov);
            set => _conceptonov = value;
        }

        public virtual ICollection<conceptoretecod> conceptoretecodes
        {
            get => LazyLoader.Load(this, ref _conceptoretecodes);
            set => _conceptoretecodes = value;
        }

        public virtual ICollection<conceptosporausentismo> conceptosporausentismos_conceptoausentismoID
        {
            get => LazyLoader.Load(this, ref _conceptosporausentismos_conceptoausentismoID);
            set => _conceptosporausentismos_conceptoausentismoID = value;
        }

        public virtual ICollection<conceptosporausentismo> conceptosporausentismos_conceptoID
        {
            get => LazyLoader.Load(this, ref _conceptosporausentismos_conceptoID);
            set => _conceptosporausentismos_conceptoID = value;
        }

        public virtual ICollection<ctasconceptonomi> ctasconceptonomis
        {
            get => LazyLoader.Load(this, ref _ctasconceptonomis);
            set => _ctasconceptonomis = value;
        }

        public virtual ICollection<itnomi> itnomis
        {
            get => LazyLoader.Load(this, ref _itnomis);
            set => _itnomis = value;
        }

        public virtual ICollection<novedad> novedades_conceptonominaID
        {
            get => LazyLoader.Load(this, ref _novedades_conceptonominaID);
            set => _novedades_conceptonominaID = value;
        }

        public virtual ICollection<novedad> novedades_conceptonominaID2
        {
            get => LazyLoader.Load(this, ref _novedades_conceptonominaID2);
            set => _novedades_conceptonominaID2 = value;
        }

        public virtual ICollection<tipodoc> tipodocs
        {
            get => LazyLoader.Load(this, ref _tipodocs);
            set => _tipodocs = value;
        }

        /// <summary>
        /// Single references pass the cached entity's key and this entity's foreign-key property.
        /// ccosto pairs codigo with ccostoID; the coddian pair, empresa and formula pair id with
        /// int keys; tercero pairs id with the string terceroID.
        /// </summary>
        public virtual ccosto ccosto
        {
            get => LazyLoader.Load(this, ref _ccosto, _ccosto?.codigo, ccostoID);
            set => _ccosto = value;
        }

        public virtual coddian coddian_coddianID
        {
            get => LazyLoader.Load(this, ref _coddian_coddianID, _coddian_coddianID?.id, coddianID);
            set => _coddian_coddianID = value;
        }

        public virtual coddian coddian_coddianID2
        {
            get => LazyLoader.Load(this, ref _coddian_coddianID2, _coddian_coddianID2?.id, coddianID2);
            set => _coddian_coddianID2 = value;
        }

        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa, _empresa?.id, empresaID);
            set => _empresa = value;
        }

        public virtual formula formula
        {
            get => LazyLoader.Load(this, ref _formula, _formula?.id, formulaID);
            set => _formula = value;
        }

        public virtual tercero tercero
        {
            get => LazyLoader.Load(this, ref _tercero, _tercero?.id, terceroID);
            set => _tercero = value;
        }

        /// <summary>
        /// Seeds each of the eleven collections with an empty HashSet through its setter. Those
        /// setters write only the backing field, so no load runs and no notification is raised
        /// here.
        /// </summary>
        public conceptonomina()
        {
            coddianvalores = new HashSet<coddianvalor>();
            conceptofijos = new HashSet<conceptofijo>();
            conceptonov = new HashSet<conceptonov>();
            conceptoretecodes = new HashSet<conceptoretecod>();
            conceptosporausentismos_conceptoausentismoID = new HashSet<conceptosporausentismo>();
            conceptosporausentismos_conceptoID = new HashSet<conceptosporausentismo>();
            ctasconceptonomis = new HashSet<ctasconceptonomi>();
            itnomis = new HashSet<itnomi>();
            novedades_conceptonominaID = new HashSet<novedad>();
            novedades_conceptonominaID2 = new HashSet<novedad>();
            tipodocs = new HashSet<tipodoc>();
        }

        /// <summary>
        /// Joins codigo and nombre with " - ", so codigo "10" and nombre "Abc" give "10 - Abc". A
        /// null nombre prints as empty, giving "10 - ".
        /// </summary>
        public override string ToString() => $"{codigo} - {nombre}";

        /// <summary>
        /// Reads through the formula getter, so this call invokes Load with the cached formula's id
        /// and formulaID. It returns that formula's codigo, not a value stored on this entity.
        /// </summary>
        public string GetNombreVariable()
        {
            return this.formula.codigo;

        }
    }
}
