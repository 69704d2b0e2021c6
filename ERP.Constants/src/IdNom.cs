/*
 * Pairs a nullable integer id with a name, and keeps such pairs in a list that rejects a repeated
 * id and can look one up by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Constants;

public class IdNom
{
    public const string IdStr = "Id";
    public const string NombreStr = "Nombre";

    public IdNom()
    {
    }

    /// <summary>
    /// Checks id first and then nombre, throwing ArgumentNullException when id has no value or
    /// nombre is null.
    /// </summary>
    public IdNom(int? id, string nombre, string? grupo = null, string? subgrupo = null)
    {
        if (!id.HasValue)
        {
            throw new ArgumentNullException(nameof(id));
        }
        else if (nombre == null)
        {
            throw new ArgumentNullException(nameof(nombre));
        }
        else
        {
            _id = id;
            _nombre = nombre;
        }
    }

    private int? _id;
    public int? Id { get { return _id; } set { _id = value; } }
    private string _nombre;
    public string Nombre { get { return _nombre; } set { _nombre = value; } }
}

public class IdNomCollec : List<IdNom>
{
    public void Add(IdNom item)
    {
        // Lifted int? equality treats two null Ids as equal, so a second item with a null Id also
        // throws. Because this method hides List.Add, the check runs only through an IdNomCollec
        // reference.
        if (this.Any(cv => cv.Id == item.Id))
        {
            throw new ArgumentException("Ya existe un objeto ClaveValor con la misma clave en esta colección", nameof(item));
        }
        else
        {
            base.Add(item);
        }
    }
    public IdNom this[int? id]
    {
        get
        {
            // Returns null when no item has that id.
            return this.FirstOrDefault(cn => cn.Id == id);
        }
    }
}
