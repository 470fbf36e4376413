-- Stand-in for SQL Server: the T-SQL forms that the page's own SQL uses, made in PostgreSQL:
-- STR(number) (right-aligned in 10 characters) and + between texts.
CREATE FUNCTION str(numeric) RETURNS text AS $$ SELECT lpad(round($1)::text, 10) $$ LANGUAGE sql IMMUTABLE;
CREATE FUNCTION tsql_concat(text, text) RETURNS text AS $$ SELECT $1 || $2 $$ LANGUAGE sql IMMUTABLE;
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql_concat);
